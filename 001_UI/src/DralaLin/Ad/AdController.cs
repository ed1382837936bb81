/*
 * Links the notification bus to Unity Ads while the component exists: it subscribes in Awake and
 * unsubscribes in OnDestroy. A ShowAdEvent starts the video on placementId only if Unity Ads
 * reports it ready, with OnAdResult as the result callback. That callback turns Finished, Skipped
 * and Failed into the matching Show…Event, so a caller learns the outcome only by subscribing to
 * those types.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using DralaLin.Notification;

namespace DralaLin.Ad
{
    /// <summary>
    /// Answers each ShowAdEvent with a video ad through Unity Ads, then publishes how it ended;
    /// when no ad is ready, it publishes ShowAdFailedEvent at once.
    /// </summary>
    public class AdController : MonoBehaviour
    {
        public string placementId = "video";

        private void Awake()
        {
            NotificationCenter.Subscribe(OnShowAd, typeof(ShowAdEvent));
        }

        private void OnDestroy()
        {
            // The bus is static and would keep calling this destroyed component if the handler
            // stayed subscribed.
            NotificationCenter.Unsubscribe(OnShowAd, typeof(ShowAdEvent));
        }

        private void OnShowAd(object message)
        {
            if (Advertisement.IsReady(placementId))
            {
                ShowOptions options = new ShowOptions();
                options.resultCallback = OnAdResult;
                Advertisement.Show(placementId, options);
            }
            else
            {
                NotificationCenter.Publish(new ShowAdFailedEvent());
            }
        }

        private void OnAdResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    NotificationCenter.Publish(new ShowAdFinishedEvent());
                    break;
                case ShowResult.Skipped:
                    NotificationCenter.Publish(new ShowAdSkippedEvent());
                    break;
                case ShowResult.Failed:
                    NotificationCenter.Publish(new ShowAdFailedEvent());
                    break;
            }
        }
    }
}

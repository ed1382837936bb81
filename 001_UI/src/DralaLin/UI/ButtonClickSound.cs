/*
 * Plays clickSound for every UIButtonClickedEvent on the notification bus while the component
 * exists, but only when GameSettings.Instance.Sound is on at that moment.
 */
using UnityEngine;
using DralaLin.Notification;

namespace DralaLin.UI
{
    /// <summary>
    /// Plays the click sound for each UIButtonClickedEvent while sound is on.
    /// </summary>
    public class ButtonClickSound : MonoBehaviour
    {
        public AudioSource clickSound;

        private void Awake()
        {
            NotificationCenter.Subscribe(OnButtonClicked, typeof(UIButtonClickedEvent));
        }

        private void OnDestroy()
        {
            NotificationCenter.Unsubscribe(OnButtonClicked, typeof(UIButtonClickedEvent));
        }

        private void OnButtonClicked(object message)
        {
            if (GameSettings.Instance.Sound)
            {
                clickSound.Play();
            }
        }
    }
}

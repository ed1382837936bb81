/*
 * Shows a modal message with a title, text, optional image and one or two buttons. Each ShowInfo,
 * ShowError and ShowQuestion overload stores its arguments in static fields through the private
 * Show. The parameterless Show then either opens a fresh instance and applies them, or marks an
 * already open one to reopen. On destroy that mark shows the menu again with whatever the static
 * fields then hold, so only the latest pending message appears. A button click publishes a click
 * event, closes the menu, then runs its action.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DralaLin.UI
{
    public class MessageMenu : Menu<MessageMenu>
    {
        public Image image;
        public Text title, text;
        public Color textColorInfo, textColorError, textColorQuestion;
        public Button button1, button2;

		public Sprite iconSuccess;
        public Sprite iconCancel;
        public Sprite iconAd;

		/// <summary>
		/// Set when a message arrives while this instance is open; checked on destroy to show the
		/// pending message.
		/// </summary>
		private bool reOpen = false;

        /// <summary>
        /// The second action of the message shown, which back runs.
        /// </summary>
        private UnityAction shownAction2;

        /// <summary>
        /// Static so a message requested while another is open survives until that instance is
        /// destroyed; each new request overwrites the previous one.
        /// </summary>
        private static string staticTitle;
        private static string staticText;
        private static UnityAction staticAction1, staticAction2;
        private static string staticAction1Text, staticAction2Text;
		private static MessageIcon staticIcon;
        private static Sprite staticSprite;

		protected override void OnDestroy()
		{
		    base.OnDestroy();
		    // Calls the parameterless Show, which reads the static fields, so the reopened menu
		    // shows the most recent request.
		    if (reOpen)
		    {
                MessageMenu.Show();
		    }
		}

        protected static void Show()
        {
            if (Instance != null)
            {
                // Nothing is drawn now; the new content waits in the static fields until OnDestroy
                // reopens the menu.
                Instance.reOpen = true;
            }
            else
            {
                Open();
                Instance.text.color = Instance.textColorQuestion;
                Instance.SetTextAndImage(staticTitle, staticText, staticIcon, staticSprite);
                Instance.SetButtonListener(Instance.button1, staticAction1, staticAction1Text);
                Instance.shownAction2 = staticAction2;
                if (Instance.button2 != null)
                {
                    // A null second label hides the second button, which is how ShowInfo and
                    // ShowError end up with a single button.
                    if (staticAction2Text == null)
                        Instance.button2.gameObject.SetActive(false);
                    else
                        Instance.SetButtonListener(Instance.button2, staticAction2, staticAction2Text);
                }
            }
        }

        public static void ShowInfo(string info, UnityAction okAction = null, MessageIcon icon = MessageIcon.None, Sprite sprite = null)
        {
            // Labels come from UILocalization; info and error pass no second action or label, so
            // only button1 shows.
            Show(string.Empty, info, okAction, UILocalization.Instance.Localize("OK", "OK"), null, null, icon, sprite);
        }

        public static void ShowInfo(string title, string info, UnityAction okAction = null, MessageIcon icon = MessageIcon.None, Sprite sprite = null)
        {
            Show(title, info, okAction, UILocalization.Instance.Localize("OK", "OK"), null, null, icon, sprite);
        }

        public static void ShowError(string error, UnityAction okAction = null, MessageIcon icon = MessageIcon.Cancel, Sprite sprite = null)
        {
            Show(string.Empty, error, okAction, UILocalization.Instance.Localize("OK", "OK"), null, null, icon, sprite);
        }

        public static void ShowError(string title, string error, UnityAction okAction = null, MessageIcon icon = MessageIcon.Cancel, Sprite sprite = null)
        {
            Show(title, error, okAction, UILocalization.Instance.Localize("OK", "OK"), null, null, icon, sprite);
        }

        public static void ShowQuestion(string question, UnityAction yesAction, UnityAction noAction = null, MessageIcon icon = MessageIcon.None, Sprite sprite = null)
        {
            // Yes runs on button1, No on button2 and also on back, via shownAction2.
            Show(string.Empty, question, yesAction, UILocalization.Instance.Localize("Yes", "Ja"), noAction, UILocalization.Instance.Localize("No", "Nein"), icon, sprite);
        }

        public static void ShowQuestion(string title, string question, UnityAction yesAction, UnityAction noAction = null, MessageIcon icon = MessageIcon.None, Sprite sprite = null)
        {
            Show(title, question, yesAction, UILocalization.Instance.Localize("Yes", "Ja"), noAction, UILocalization.Instance.Localize("No", "Nein"), icon, sprite);
        }

        private static void Show(string title, string text, UnityAction action1, string action1Text, UnityAction action2, string action2Text, MessageIcon icon, Sprite sprite)
        {
            staticTitle = title;
            staticText = text;
            staticAction1 = action1;
            staticAction2 = action2;
            staticAction1Text = action1Text;
            staticAction2Text = action2Text;
	        staticIcon = icon;
	        staticSprite = sprite;

            Show();
        }

        private void SetTextAndImage(string title, string text, MessageIcon icon, Sprite sprite)
        {
            // An explicit sprite wins over the icon; the Unity bool test also treats a destroyed
            // sprite as absent.
            if (sprite)
            {
                Instance.image.sprite = sprite;
                Instance.image.gameObject.SetActive(true);
            }
            else if (Instance.image != null)
            {
                // Hidden first so MessageIcon.None, or an icon whose sprite is unassigned, leaves
                // no image; e.g. Cancel with iconCancel set shows it.
                Instance.image.gameObject.SetActive(false);
                if (icon == MessageIcon.Success && Instance.iconSuccess != null)
                {
                    Instance.image.sprite = Instance.iconSuccess;
                    Instance.image.gameObject.SetActive(true);
                }
                if (icon == MessageIcon.Cancel && Instance.iconCancel != null)
                {
                    Instance.image.sprite = Instance.iconCancel;
                    Instance.image.gameObject.SetActive(true);
                }
                if (icon == MessageIcon.Ad && Instance.iconAd != null)
                {
                    Instance.image.sprite = Instance.iconAd;
                    Instance.image.gameObject.SetActive(true);
                }
            }

            // The title Text is optional and skipped when unassigned, while text must be assigned.
            if (Instance.title != null)
            {
                Instance.title.text = title;
            }

            Instance.text.text = text;

			// Moving to the last sibling draws the message above the other children of its parent.
			Instance.transform.SetAsLastSibling();
		}

		private void SetButtonListener(Button button, UnityAction action, string buttonText)
        {
            button.gameObject.SetActive(true);
            // Clears runtime listeners added for an earlier message so a click runs only this
            // message's handlers.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(PlayOnClickSound);
            // Listeners run in the order added, so the action runs after Hide has called Close.
            button.onClick.AddListener(Hide);
            if (action != null)
            {
                button.onClick.AddListener(action);
            }
            button.GetComponentInChildren<Text>().text = buttonText;
        }

        private void PlayOnClickSound()
        {
            Notification.NotificationCenter.Publish(new UIButtonClickedEvent());
        }

        public static void Hide()
        {
            Close();
        }

        public override void OnBackPressed()
        {
            // Back counts as the second choice, e.g. No for a question; for info and error it is
            // null and only the base handling runs.
            if (shownAction2 != null)
                shownAction2();

            base.OnBackPressed();
        }
    }
}

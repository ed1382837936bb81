using UnityEngine;

namespace DralaLin.UI
{
    /// <summary>
    /// A screen that MenuManager opens and closes.
    /// </summary>
    public abstract class Menu : MonoBehaviour
    {
        /// <summary>
        /// Set per prefab: on for full screens, which deactivate the menus underneath while open;
        /// off for boxes that lie over another menu.
        /// </summary>
        public bool disableMenusUnderneath = true;

        public abstract void OnBackPressed();

        /// <summary>
        /// The animation event at the end of the Hide clip.
        /// </summary>
        public void HideAnimationFinished()
        {
            MenuManager.Instance.HideAnimationFinished(this);
        }
    }

    /// <summary>
    /// A menu of which at most one is open at a time, reached through Instance.
    /// </summary>
    public abstract class Menu<T> : Menu where T : Menu<T>
    {
        public static T Instance { get; private set; }

        protected void Awake()
        {
            Instance = (T)this;
        }

        protected virtual void OnDestroy()
        {
            Instance = null;
        }

        protected static void Open()
        {
            MenuManager.Instance.OpenMenu<T>();
        }

        protected static void Close()
        {
            if (Instance != null)
            {
                MenuManager.Instance.CloseMenu(Instance);
            }
        }

        public override void OnBackPressed()
        {
            Close();
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

namespace DralaLin.UI
{
    /// <summary>
    /// Lives on the Canvas. Creates menus from their prefabs, keeps the open ones in a stack (top
    /// last) and passes the back key to the top one.
    /// </summary>
    public class MenuManager : MonoBehaviour
    {
        public static MenuManager Instance { get; private set; }

        public Menu[] menuPrefabs;

        private readonly List<Menu> menuStack = new List<Menu>();

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            MainMenu.Show();
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape) && menuStack.Count > 0)
            {
                menuStack[menuStack.Count - 1].OnBackPressed();
            }
        }

        /// <summary>
        /// A menu open lower down comes back to the top by closing those above it; one that is
        /// closing is shown again; else a new one is made from its prefab.
        /// </summary>
        public void OpenMenu<T>() where T : Menu<T>
        {
            Menu menu = Menu<T>.Instance;
            if (menu != null && menuStack.Contains(menu))
            {
                while (menuStack[menuStack.Count - 1] != menu)
                {
                    CloseMenu(menuStack[menuStack.Count - 1]);
                }
                return;
            }
            if (menu == null)
            {
                foreach (Menu prefab in menuPrefabs)
                {
                    if (prefab is T)
                    {
                        menu = Instantiate(prefab, transform);
                    }
                }
            }
            if (menu.disableMenusUnderneath)
            {
                foreach (Menu below in menuStack)
                {
                    below.gameObject.SetActive(false);
                }
            }
            menuStack.Add(menu);
            UIUtils.ShowPanel(menu.gameObject);
        }

        /// <summary>
        /// Plays the menu's Hide clip, which ends in HideAnimationFinished. An inactive menu
        /// plays nothing and goes at once.
        /// </summary>
        public void CloseMenu(Menu menu)
        {
            menuStack.Remove(menu);
            if (menu.gameObject.activeInHierarchy)
            {
                UIUtils.HidePanel(menu.gameObject);
            }
            else
            {
                Destroy(menu.gameObject);
            }
        }

        /// <summary>
        /// Destroys the closed menu and activates the menus then on top, down to the first full
        /// screen.
        /// </summary>
        public void HideAnimationFinished(Menu menu)
        {
            if (menuStack.Contains(menu))
            {
                return;
            }
            Destroy(menu.gameObject);
            for (int i = menuStack.Count - 1; i >= 0; i--)
            {
                menuStack[i].gameObject.SetActive(true);
                if (menuStack[i].disableMenusUnderneath)
                {
                    break;
                }
            }
        }
    }
}

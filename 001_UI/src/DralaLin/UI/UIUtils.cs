using Common = DralaLin.Common;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace DralaLin.UI
{
    /// <summary>
    /// Static helper functions to control UI behaviour. All behaviours are implemented with animation and must support Show and Hide trigger.
    /// </summary>
    public static class UIUtils
    {
        static GameObject selectedGameObject = null;

        public static void ShowPanel(GameObject panel)
        {
            panel.SetActive(true);
            panel.GetComponent<Animator>().ResetTrigger("Hide");
            panel.GetComponent<Animator>().SetTrigger("Show");
        }

        public static void ShowPanel(GameObject panel, GameObject selected)
        {
            ShowPanel(panel);
            SetSelectedGameObject(selected);
        }

        public static void HidePanel(GameObject panel)
        {
            panel.GetComponent<Animator>().ResetTrigger("Show");
            panel.GetComponent<Animator>().SetTrigger("Hide");
        }

        public static void HidePanel(GameObject panel, GameObject selected)
        {
            HidePanel(panel);
            SetSelectedGameObject(selected);
        }

        public static void SwitchPanels(GameObject panelFrom, GameObject panelTo)
        {
            HidePanel(panelFrom);
            ShowPanel(panelTo);
        }

        public static void SwitchPanels(GameObject panelFrom, GameObject panelTo, GameObject selected)
        {
            HidePanel(panelFrom);
            ShowPanel(panelTo);
            SetSelectedGameObject(selected);
        }

        public static void EventSystemSetSelectedGameObject(GameObject selected)
        {
#if UNITY_PS4
            if (EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(selected);
#endif
        }

        public static void SetSelectedGameObject(GameObject selected)
        {
            selectedGameObject = selected;
            EventSystemSetSelectedGameObject(selectedGameObject);
        }

        public static void SetCurrentSelectedGameObject()
        {
            EventSystemSetSelectedGameObject(selectedGameObject);
        }

        static GameObject messagePanel;
        static GameObject messageOkButton;
        static GameObject messageText;

        public static void SetMessagePanel(GameObject panel, GameObject okButton)
        {
            messagePanel = panel;
            messageOkButton = okButton;
            messageText = null;
        }

        public static void ShowMessage(GameObject text, GameObject image = null)
        {
            Transform[] savedTransforms = messagePanel.transform.GetComponentsInChildren<Transform>(true);
            foreach (Transform transform in savedTransforms)
            {
                transform.gameObject.SetActive(transform.tag == "DontHide");
            }

            text.SetActive(true);
            if (image)
            {
                image.SetActive(true);
            }
            messageText = text;
            ShowPanel(messagePanel, messageOkButton);
        }

        public static bool ActiveMessageText(GameObject text)
        {
            return messageText == text;
        }

        static UnityAction onButtonClickAction;

        public static void SetOnButtonClickAction(UnityAction action)
        {
            onButtonClickAction = action;
        }

        static UnityAction<bool> onToggleClickAction;

        public static void SetOnToggleClickAction(UnityAction<bool> action)
        {
            onToggleClickAction = action;
        }

        public static void AddOnClickEvent(GameObject button, string buttonName, UnityAction action)
        {
            if (button)
            {
                button.GetComponent<Button>().onClick.AddListener(delegate {
                    if (onButtonClickAction != null)
                    {
                        onButtonClickAction();
                    }
                    action();
                });
            }
            else
            {
#if STANDALONE_APPLICATION
                throw new System.Exception(string.Format("{0} not defined on UIController!", buttonName));
#else
                Debug.LogError (buttonName + " not defined on UIController!");
#endif
            }
        }

        public static GameObject FindChildAndAddOnClickEvent(GameObject parent, string childName, UnityAction action)
        {
            GameObject button = Common.GameObjectUtils.FindChild(parent, childName);
            AddOnClickEvent(button, childName, action);
            return button;
        }

        public static void AddOnValueChangedEvent(Toggle toggle, UnityAction<bool> action)
        {
            if (toggle)
            {
                toggle.onValueChanged.AddListener(delegate (bool isOn) {
                    if (onToggleClickAction != null)
                    {
                        onToggleClickAction(isOn);
                    }
                    if (action != null)
                    {
                        action(isOn);
                    }
                });
            }
        }

        public static Toggle FindChildAndAddOnValueChangedEvent(GameObject parent, string childName, UnityAction<bool> action)
        {
            Toggle toggle = Common.GameObjectUtils.FindChild(parent, childName).GetComponent<Toggle>();
            AddOnValueChangedEvent(toggle, action);
            return toggle;
        }

        public static void DisableButtonTransitions(Transform parent)
        {
            Button[] buttons = parent.GetComponentsInChildren<Button>(true);
            foreach (Button b in buttons)
            {
                b.transition = Selectable.Transition.None;
            }
        }
    }
}

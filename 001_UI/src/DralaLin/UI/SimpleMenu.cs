/*
 * Generic menu base whose static Show and Hide only forward to the inherited Open and Close.
 */
using UnityEngine;

namespace DralaLin.UI
{
    public abstract class SimpleMenu<T> : Menu<T> where T : SimpleMenu<T>
    {
        protected SimpleMenu()
        {
        }

        public static void Show()
        {
            Open();
        }

        public static void Hide()
        {
            Close();
        }
    }
}

/*
 * Holds an Animator together with a button GameObject, both fixed at construction and read-only
 * afterwards.
 */
using UnityEngine;

namespace DralaLin.UI
{
    public class MenuEntry
    {
        public MenuEntry(Animator animator, GameObject button)
        {
            Animator = animator;
            SelectedButton = button;
		}

		public Animator Animator { get; private set; }
		public GameObject SelectedButton { get; private set; }
	}
}

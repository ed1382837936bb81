/*
 * Empty menu type; everything it does is inherited from SimpleMenu.
 */
using DralaLin.UI;
using UnityEngine;

public class TutorialSwipeDownMenu : SimpleMenu<TutorialSwipeDownMenu>
{
}

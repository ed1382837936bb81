/*
 * Declares a tutorial menu type that adds nothing to its SimpleMenu base.
 */
using DralaLin.UI;
using UnityEngine;
using UnityEngine.UI;

public class TutorialTelemarkMenu : SimpleMenu<TutorialTelemarkMenu>
{
    public TutorialTelemarkMenu() {}
}

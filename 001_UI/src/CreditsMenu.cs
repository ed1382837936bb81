/*
 * Shows the credits text from the game settings on start and opens the Facebook and Twitter pages
 * from two buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using DralaLin.UI;

public class CreditsMenu : SimpleMenu<CreditsMenu>
{
    public Text creditsText;
    
    void Start ()
    {
        this.creditsText.text = GameSettings.Instance.Credits;
    }

    public void OnFacebookPressed()
    {
        Application.OpenURL("http://www.facebook.com/dralalin");
    }

    public void OnTwitterPressed()
    {
        Application.OpenURL("http://www.twitter.com/dralalin");
    }
}

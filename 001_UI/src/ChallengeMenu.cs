/*
 * Lets the player browse the visible challenges and choose the active one. Start loads the list
 * and turns the stored active challenge id into a list position, falling back to the first entry
 * when it is not found. Next and previous move that position within the list bounds and redraw
 * through ShowChallenge. Pressing back stores the shown challenge's own index as the active one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DralaLin.UI;

public class ChallengeMenu : SimpleMenu<ChallengeMenu>
{
    public Text titleText;
    public Text descriptionText;
    public RawImage rawImageLogo;
    public GameObject buttonInfo;

    private int index;
    private int count;

    private List<ChallengeEntry> challenges;
    
    void Start ()
    {
        this.challenges = GameSettings.Instance.GetVisibleChallenges();
        this.index = GameSettings.Instance.GetActiveChallengeIndex();
        this.count = this.challenges.Count;
        bool found = false;

        // The stored value is the challenge's own index field, not its list position, so the list
        // is searched for the entry that carries it.
        for (int i=0;i<this.count;i++)
        {
            if (this.challenges[i].index == this.index)
            {
                this.index = i;
                found = true;
                break;
            }
        }

        if (!found)
        {
            this.index = 0;
        }

        this.ShowChallenge ();
    }

    public void OnNextPressed()
    {
        if (this.index + 1 < this.count)
        {
            this.index++;
        }

        this.ShowChallenge ();
    }

    public void OnPreviousPressed()
    {
        if (this.index > 0)
        {
            this.index--;
        }

        this.ShowChallenge ();
    }

    private void ShowChallenge()
    {
        this.titleText.text = this.challenges [this.index].displayName;

        // activeUntil holds ticks; when it equals DateTime.MaxValue ticks, the challenge has no
        // shown end date and the description is cleared.
        System.DateTime dateTime = new System.DateTime(this.challenges [this.index].activeUntil);

        if (dateTime < System.DateTime.MaxValue)
        {
            this.descriptionText.text = this.challenges [this.index].text + "\r\n" + UILocalization.Instance.Localize ("ValidUntil", "Gültig bis") + " " + dateTime.ToString ("dd.MM.yyyy HH:mm") + " " + UILocalization.Instance.Localize ("Clock", "Uhr");
        }
        else
        {
            this.descriptionText.text = string.Empty;
        }

        // Compared with the current local time in ticks, so a past end date appends an expired
        // note after the description.
        if (this.challenges [this.index].activeUntil < System.DateTime.Now.Ticks)
        {
            this.descriptionText.text += " (" +  UILocalization.Instance.Localize ("Expired", "abgelaufen") +  ")";
        }
        
        this.rawImageLogo.texture = this.challenges [this.index].logo;

        // The info button appears only when the challenge has a URL for OnInfoPressed to open.
        if (string.IsNullOrEmpty (this.challenges [this.index].url))
        {
            this.buttonInfo.SetActive (false);
        }
        else
        {
            this.buttonInfo.SetActive (true);
        }
    }

    public override void OnBackPressed()
    {
        // Saves the challenge's own index, not its list position, before the menu closes.
        GameSettings.Instance.SetActiveChallenge(this.challenges[this.index].index);

        base.OnBackPressed ();
    }

    public void OnInfoPressed()
    {
        Application.OpenURL (this.challenges [this.index].url);
    }
}

/*
 * Shows the scoring breakdown of the last jump. Start fills all texts once from Rating and
 * GameSettings, and one second later marks each of the five pose scores that went unused. Server
 * errors pass through a static field: SetServerError shows a message at once if the menu exists,
 * otherwise Start shows it, and ShowServerError clears the field afterwards. Next hides the menu;
 * Back pauses, mutes and opens the main menu; showMenu records which path was taken for
 * HideAnimationFinished.
 */
using UnityEngine;
using UnityEngine.UI;
using DralaLin.UI;

public class PointsMenu : SimpleMenu<PointsMenu>
{
	public Text pointsChallengeText;
	public Text pointsPlayerText;
	/// <summary>
	/// The loops index 0 to 4, so both arrays need five assigned elements.
	/// </summary>
	public Text[] pointsPoseText = new Text[5];
	public GameObject[] pointsPoseUsed = new GameObject[5];
	public Text pointsFlightText;
	public Text pointsLandingText;
	public Text pointsExitText;
	public Text pointsDistanceText;
	public Text pointsRankingText;
	public Text pointsWindGateText;
	public Text pointsWindDistanceText;
	public Text pointsRankText;
	public Text pointsTotalText;
	public Text serverErrorText;
	public ServerHint serverHintBanner;
    static string serverError = string.Empty;
	bool showMenu;
	
	// Use this for initialization
	void Start ()
	{
        pointsChallengeText.text = GameSettings.Instance.activeChallenge.displayName;
        if (GameSettings.Instance.LoginToken.Length > 0)
            pointsPlayerText.text = UILocalization.Instance.Localize("PLAYER", "SPIELER") + ": " + GameSettings.Instance.Nickname;
        else
            pointsPlayerText.text = UILocalization.Instance.Localize("PLAYER", "SPIELER") + ": " + UILocalization.Instance.Localize("NotRegistered", "nicht registriert");
		for (int i = 0; i < 5; ++i)
		{
			pointsPoseText[i].text = string.Format("{0:0.0}", Rating.Instance.singlePosePoints[i]);
			// Strike marks start hidden; StrikeoutPoints sets them after the delay.
			pointsPoseUsed[i].SetActive(false);
		}
		// Factors are shown as percentages with two decimals: 0.8734 becomes "87.34 %".
		pointsFlightText.text = string.Format("{0:0.00}", Rating.Instance.GetFlightFactor() * 100.0f) + " %";
		pointsLandingText.text = string.Format("{0:0.00}", Rating.Instance.GetLandingFactor() * 100.0f) + " %";
		pointsExitText.text = string.Format("{0:0.00}", Rating.Instance.GetExitFactor() * 100.0f) + " %";
		pointsDistanceText.text = string.Format("{0:0.0}", Rating.Instance.GetJumpDistanceRounded());
		pointsRankingText.text = string.Format("{0:0}", Rating.Instance.rankingPoints);
		pointsWindDistanceText.text = string.Format("{0:0.0}", Rating.Instance.windDistance);
		// Zero counts as a gain; the gate text takes the same colour as the wind distance.
		if (Rating.Instance.windDistance >= 0.0f)
		{
			// A gain shows in green, a loss in red.
			pointsWindDistanceText.color = new Color(0.0f, 1.0f, 0.0f, 1.0f);
			pointsWindGateText.color = new Color(0.0f, 1.0f, 0.0f, 1.0f);
		}
		else
		{
            pointsWindDistanceText.color = new Color(1.0f, 0.0f, 0.0f, 1.0f);
            pointsWindGateText.color = new Color(1.0f, 0.0f, 0.0f, 1.0f);
		}
		SetRank(GameSettings.Instance.highscoreRank);
		pointsTotalText.text = string.Format("{0:0.0}", Rating.Instance.totalPoints);
        if (!string.IsNullOrEmpty(serverError))
        {
            ShowServerError(serverError);
        }
        StartCoroutine(StrikeoutPoints(1.0f));
	}

	public void OnNextPressed()
	{
		for (int i = 0; i < 5; ++i)
		{
			pointsPoseUsed[i].SetActive(false);
		}
		// False here and true on Back; HideAnimationFinished passes it to SetPanelMenuActive.
		showMenu = false;
		Hide();
	}

	public override void OnBackPressed()
	{
		for (int i = 0; i < 5; ++i)
		{
			pointsPoseUsed[i].SetActive(false);
		}
		GameController.Instance.Pause();
		GameMenu.StopSounds();
		showMenu = true;
		MainMenu.Show();
	}

    public void HideAnimationFinished()
    {
        MenuManager.Instance.HideAnimationFinished(Instance);
        GameController.Instance.SetPanelMenuActive(showMenu);
    }
	
	public void SetRank(long rank)
	{
        // A rank of zero or less shows nothing.
        if (rank > 0)
            pointsRankText.text = rank.ToString();
        else
            pointsRankText.text = string.Empty;
	}
	
	System.Collections.IEnumerator StrikeoutPoints(float delay)
	{
		yield return new WaitForSeconds(delay);
		for (int i = 0; i < 5; ++i)
		{
			// A mark appears where usedSinglePosePoints[i] is false, that is, for poses that were
			// not used.
			pointsPoseUsed[i].SetActive(!Rating.Instance.usedSinglePosePoints[i]);
		}
	}
    
    public static void SetServerError(string message)
    {
        serverError = message;
		if (PointsMenu.Instance != null)
        {
            PointsMenu.Instance.ShowServerError(message);
		}
    }
    
    void ShowServerError(string message)
    {
        serverErrorText.text = message;
        serverHintBanner.Show();
        // Clearing the field makes a stored message appear at most once.
        serverError = string.Empty;
    }
}

/*
 * Main menu: its buttons open the other menus, and it confirms logout and quitting through
 * question dialogs. The login or logout button is chosen from whether a login token is stored,
 * both on Start and on each enable. Ticker text is kept in a static field, so SetTicker works
 * before the menu exists and Start applies it later.
 */
using UnityEngine;
using DralaLin.UI;
using Button = UnityEngine.UI.Button;
using UnityEngine.Events;

public class MainMenu : SimpleMenu<MainMenu>
{
    public GameObject loginButton;
    public GameObject logoutButton;
    public NewsTicker newsTicker;

    static string tickerStatic;
	
	void Start()
	{
		SetLoginLogoutButton();
		newsTicker.SetText(tickerStatic);
	}
    
    void OnEnable()
    {
        SetLoginLogoutButton();
    }
    
    void SetLoginLogoutButton()
	{
		// Any non-empty token counts as logged in; Logout sets it to empty.
		if (GameSettings.Instance.LoginToken.Length > 0)
        {
            loginButton.SetActive(false);
            logoutButton.SetActive(true);
        }
        else
        {
            loginButton.SetActive(true);
            logoutButton.SetActive(false);
        }      
	}

    public void OnStartPressed()
    {
        GameMenu.Show();
    }

    public void OnScorePressed()
    {
        ScoreMenu.Show();
    }
	
	public void OnLoginPressed()
    {
		LoginMenu.Show();
    }
    
    public void OnLogoutPressed()
    {
        MessageMenu.ShowQuestion(UILocalization.Instance.Localize("LOGOUT", "ABMELDUNG"), string.Format(UILocalization.Instance.Localize("ConfirmLogout", "Soll der Spieler {0} abgemeldet werden?"), GameSettings.Instance.Nickname), Logout);
    }
    
    public void OnChallengesPressed()
    {
        ChallengeMenu.Show();
    }

    public void OnSettingsPressed()
    {
        SettingsMenu.Show();
    }

    public override void OnBackPressed()
    {
        MessageMenu.ShowQuestion(UILocalization.Instance.Localize("QUIT", "BEENDEN"), UILocalization.Instance.Localize("ConfirmQuit", "Soll das Spiel beendet werden?"), QuitGame);
    }

	void QuitGame()
	{
        Application.Quit();
	}
    
    void Logout()
    {
        // The buttons are refreshed at once because OnEnable does not run again while the menu
        // stays shown.
        GameSettings.Instance.LoginToken = string.Empty;
        SetLoginLogoutButton();
    }
    
	public static void SetTicker(string ticker)
	{
        // Stored first so that a later Start shows it; a live instance is updated directly.
        tickerStatic = ticker;
		if (MainMenu.Instance != null)
        {
            MainMenu.Instance.newsTicker.SetText(ticker);
		}
	}
}

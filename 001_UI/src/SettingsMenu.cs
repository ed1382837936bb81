/*
 * Settings screen that flips three on/off flags held on the shared GameSettings instance and keeps
 * a text label for each in step. Each press handler inverts its flag and then redraws only that
 * flag's label. Start draws all three labels, so they match the stored values when the menu first
 * appears. Two other buttons open the credits menu or a web page.
 */
using DralaLin.UI;
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : SimpleMenu<SettingsMenu>
{
	public Text joystickText;
	public Text moderatorText;
	public Text tutorialText;

	/// <summary>
	/// Draws every label from the current flags, so values set before this menu existed show
	/// correctly.
	/// </summary>
	private void Start()
	{
		SetModeratorButton();
		SetJoystickButton();
		SetTutorialButton();
	}

	public void OnJoystickPressed()
	{
		// The flag is written before the label is redrawn, because the label method reads the flag
		// back and must see the new value.
		GameSettings.Instance.Joystick = (!GameSettings.Instance.Joystick);
		SetJoystickButton();
	}

	public void OnModeratorPressed()
	{
		GameSettings.Instance.Moderator = (!GameSettings.Instance.Moderator);
		SetModeratorButton();
	}

	public void OnTutorialPressed()
	{
		GameSettings.Instance.Tutorial = (!GameSettings.Instance.Tutorial);
		SetTutorialButton();
	}

	public void OnCreditsPressed()
	{
		CreditsMenu.Show();
	}

	public void OnAGBPressed()
	{
		// The device language picks which of two privacy pages opens; any language other than
		// German gets the second one.
		if (Application.systemLanguage == SystemLanguage.German)
		{
			Application.OpenURL("http://www.studio.example/datenschutzerklaerung/");
		}
		else
		{
			Application.OpenURL("http://www.studio.example/privacy-policy/");
		}
	}

	private void SetJoystickButton()
	{
		if (GameSettings.Instance.Joystick)
		{
			joystickText.text = UILocalization.Instance.Localize("JOYSTICKON", "JOYSTICK: EIN");
		}
		else
		{
			joystickText.text = UILocalization.Instance.Localize("JOYSTICKOFF", "JOYSTICK: AUS");
		}
	}

	private void SetModeratorButton()
	{
		if (GameSettings.Instance.Moderator)
		{
			moderatorText.text = UILocalization.Instance.Localize("MODERATORON", "SPRECHER: EIN");
		}
		else
		{
			moderatorText.text = UILocalization.Instance.Localize("MODERATOROFF", "SPRECHER: AUS");
		}
	}

	private void SetTutorialButton()
	{
		if (GameSettings.Instance.Tutorial)
		{
			tutorialText.text = UILocalization.Instance.Localize("TUTORIALON", "ANLEITUNG: EIN");
		}
		else
		{
			tutorialText.text = UILocalization.Instance.Localize("TUTORIALOFF", "ANLEITUNG: AUS");
		}
	}
}

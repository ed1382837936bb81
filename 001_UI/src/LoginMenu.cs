using UnityEngine;
using DralaLin.UI;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Text.RegularExpressions;

/// <summary>
/// Login form; input is normalised in place so the user sees exactly what was sent.
/// </summary>
public class LoginMenu : SimpleMenu<LoginMenu> 
{
    public InputField emailInputField;
    public InputField passwordInputField;

    void Start()
	{
		emailInputField.text = GameSettings.Instance.Email;
		passwordInputField.text = string.Empty;
	}
	
	public void OnLoginPressed()
	{
		// The email is trimmed and lower-cased before checking, so stray spaces or capitals never
		// make it fail.
		emailInputField.text = emailInputField.text.Trim().ToLower();
		if (!EmailIsValid(emailInputField.text))
        {
			MessageMenu.ShowError(UILocalization.Instance.Localize("LOGINERROR", "LOGIN FEHLER"), UILocalization.Instance.Localize("EnterValidEmail", "Bitte geben Sie eine gültige Emailadresse ein!"));
			return;
		}
			
		passwordInputField.text = passwordInputField.text.Trim();
		if (passwordInputField.text.Length == 0)
        {
			MessageMenu.ShowError(UILocalization.Instance.Localize("LOGINERROR", "LOGIN FEHLER"), UILocalization.Instance.Localize("PleaseEnterPassword", "Bitte geben Sie Ihr Passwort ein!"));
			return;
		}

        GameObject.Find("Canvas").GetComponent<LoginMessageHandler>().Login(emailInputField.text, passwordInputField.text);
	}
	
	public void OnResetPasswordPressed()
	{
		ResetPasswordMenu.Show(emailInputField.text);
	}
	
	public void OnRegisterPressed()
	{
		RegisterMenu.Show();
	}

	public static bool EmailIsValid(string emailAddress)
	{
		// Null or empty fails before the pattern; the pattern also rejects an empty local part or
		// one starting or ending with a dot, and needs a domain with a dot and a letter-only ending.
		return !string.IsNullOrEmpty(emailAddress) && new Regex(@"^(?!\.)(""([^""\r\\]|\\[""\r\\])*""|([-a-z0-9!#$%&'*+/=?^_`{|}~]|(?<!\.)\.)+)(?<!\.)@[a-z0-9][\w\.-]*[a-z0-9]\.[a-z][a-z\.]*[a-z]$", RegexOptions.IgnoreCase).IsMatch(emailAddress);	
    }
}

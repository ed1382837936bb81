/*
 * Validates the registration form in the order nickname, email, password, repeated password. The
 * first failure shows an error and stops. Otherwise the trimmed values go to SignUpMessageHandler
 * on the Canvas. Start clears all fields.
 */
using UnityEngine;
using DralaLin.UI;
using UnityEngine.UI;
using UnityEngine.Events;

public class RegisterMenu : SimpleMenu<RegisterMenu> 
{
    public InputField emailInputField;
    public InputField passwordInputField;
	public InputField passwordRepeatInputField;
	public InputField nicknameInputField;
    
    void Start()
	{
		emailInputField.text = string.Empty;
		passwordInputField.text = string.Empty;
		passwordRepeatInputField.text = string.Empty;
		nicknameInputField.text = string.Empty;
	}
	
	public void OnLoginPressed()
	{
		nicknameInputField.text = nicknameInputField.text.Trim();
		if (nicknameInputField.text.Length == 0)
        {
			MessageMenu.ShowError(UILocalization.Instance.Localize("REGISTRATIONERROR", "REGISTRIERUNGSFEHLER"), UILocalization.Instance.Localize("PleaseEnterNickname", "Bitte geben Sie Ihren Nickname ein!"));
			return;
		}
		
		// Trimmed and lowercased back into the field, so the user sees the same value that is
		// checked and sent; LoginMenu's check is reused.
		emailInputField.text = emailInputField.text.Trim().ToLower();
		if (!LoginMenu.EmailIsValid(emailInputField.text))
        {
			MessageMenu.ShowError(UILocalization.Instance.Localize("REGISTRATIONERROR", "REGISTRIERUNGSFEHLER"), UILocalization.Instance.Localize("EnterValidEmail", "Bitte geben Sie eine gültige Emailadresse ein!"));
			return;
		}
			
		passwordInputField.text = passwordInputField.text.Trim();
		if (passwordInputField.text.Length == 0)
        {
			MessageMenu.ShowError(UILocalization.Instance.Localize("REGISTRATIONERROR", "REGISTRIERUNGSFEHLER"), UILocalization.Instance.Localize("PleaseEnterPassword", "Bitte geben Sie Ihr Passwort ein!"));
			return;
		}

		// The repeat is trimmed too, so stray spaces do not cause a mismatch; the comparison is
		// ordinal and case-sensitive.
		passwordRepeatInputField.text = passwordRepeatInputField.text.Trim();
		if (passwordInputField.text != passwordRepeatInputField.text)
        {
			MessageMenu.ShowError(UILocalization.Instance.Localize("REGISTRATIONERROR", "REGISTRIERUNGSFEHLER"), UILocalization.Instance.Localize("PasswordsMismatch", "Das Passwort stimmt nicht überein!"));
			return;
		}

        GameObject.Find("Canvas").GetComponent<SignUpMessageHandler>().SignUp(emailInputField.text, passwordInputField.text, nicknameInputField.text);
	}
}

/*
 * The static Show stores the email before opening the menu so that Start can prefill the field. On
 * reset the email is trimmed, lowercased and checked; invalid input shows an info message, and
 * valid input goes to ResetPasswordHandler on the Canvas.
 */
using UnityEngine;
using DralaLin.UI;
using UnityEngine.UI;
using UnityEngine.Events;

public class ResetPasswordMenu : SimpleMenu<ResetPasswordMenu> 
{
    public InputField emailInputField;
    public static string emailStatic;

	public static void Show(string email)
	{
		emailStatic = email;
		SimpleMenu<ResetPasswordMenu>.Show();
	}
	
    void Start()
	{
		emailInputField.text = emailStatic;
	}
    
    public void OnResetPressed()
	{
		emailInputField.text = emailInputField.text.Trim().ToLower();
		if (!LoginMenu.EmailIsValid(emailInputField.text))
        {
			MessageMenu.ShowInfo(UILocalization.Instance.Localize("INFO", "INFO"), UILocalization.Instance.Localize("EnterValidEmail", "Bitte geben Sie eine gültige Emailadresse ein!"));
			return;
		}

        GameObject.Find("Canvas").GetComponent<ResetPasswordHandler>().ResetPassword(emailInputField.text);
	}
}

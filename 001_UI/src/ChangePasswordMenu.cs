/*
 * Collects a PIN and a new password for the email passed to Show, checks them, and hands them to
 * the ResetPasswordHandler on the Canvas object. Show stores the email in a static field before
 * opening the menu so that Start can copy it into the label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DralaLin.UI;

public class ChangePasswordMenu : SimpleMenu<ChangePasswordMenu>
{
    public static string emailStatic;

    public Text emailText;
    public InputField pinInputField;
    public InputField passwordInputField;
    public InputField passwordRepeatInputField;

    public static void Show(string email)
    {
        ChangePasswordMenu.emailStatic = email;
        ChangePasswordMenu.Show ();
    }

    void Start()
    {
        this.emailText.text = ChangePasswordMenu.emailStatic;
    }

    public void OnLoginPressed()
    {
        // The PIN is trimmed and lowercased, and the cleaned text is written back into the field,
        // so the user sees exactly what is sent.
        this.pinInputField.text = this.pinInputField.text.Trim ().ToLower ();

        if (this.pinInputField.text.Length == 0)
        {
            MessageMenu.ShowInfo(UILocalization.Instance.Localize("INFO", "INFO"), UILocalization.Instance.Localize ("EnterValidPIN", "Bitte geben Sie den PIN-Code aus Ihrer Email an!"), null, MessageIcon.None, null);
            return;
        }

        this.passwordInputField.text = this.passwordInputField.text.Trim ();

        if (this.passwordInputField.text.Length == 0)
        {
            MessageMenu.ShowError(UILocalization.Instance.Localize("REGISTRATIONERROR", "REGISTRIERUNGSFEHLER"), UILocalization.Instance.Localize("PleaseEnterPassword", "Bitte geben Sie Ihr Passwort ein!"), null, MessageIcon.Cancel, null);
            return;
        }

        // Both password fields are trimmed before they are compared, so leading or trailing spaces
        // never cause a mismatch.
        this.passwordRepeatInputField.text = this.passwordRepeatInputField.text.Trim();

        if (this.passwordInputField.text != this.passwordRepeatInputField.text)
        {
            MessageMenu.ShowError(UILocalization.Instance.Localize("REGISTRATIONERROR", "REGISTRIERUNGSFEHLER"), UILocalization.Instance.Localize("PasswordsMismatch", "Das Passwort stimmt nicht überein!"), null, MessageIcon.Cancel, null);
            return;
        }

        // The email is read from the label that Start filled; the object named Canvas must carry a
        // ResetPasswordHandler.
        GameObject.Find ("Canvas").GetComponent<ResetPasswordHandler> ().SetPassword (this.emailText.text, this.pinInputField.text, this.passwordInputField.text);
    }
}

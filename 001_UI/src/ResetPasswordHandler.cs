/*
 * Sends password reset and set-password requests. Both replies are text messages, so the flag set
 * by the last request chooses what follows the info dialog: after a reset, the change-password
 * menu for the stored email; after setting, the login menu.
 */
using DralaLin.UI;
using Protocol;

public class ResetPasswordHandler : GUIMessageHandler<TextMessage>
{    
	private bool resetPassword;
    private string email;

	public override void Handle(TextMessage message)
	{
		if(resetPassword)
        {
            MessageMenu.ShowInfo(message.title, message.text, () => ShowChangePasswordMenu());
        }
        else
        {
            MessageMenu.ShowInfo(message.title, message.text, () => SimpleMenu<LoginMenu>.Show());
        }
    }
	
	public void ResetPassword(string email)
    {
        resetPassword = true;
        this.email = email;
        Send(new ResetPasswordCommand(email));
    }
	
	public void SetPassword(string email, string code, string password)
    {
        resetPassword = false;
        Send(new SetPasswordCommand(email, code, password));
    }

    private void ShowChangePasswordMenu()
    {
        ChangePasswordMenu.Show(email);
    }
}

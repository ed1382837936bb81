using Assets.scripts.utils;
using DralaLin.UI;
using UnityEngine;
using Protocol;

/// <summary>
/// Signup result handler
/// </summary>
public class SignUpMessageHandler : GUIMessageHandler<LoginMessage>
{
    /// <summary>
    /// In milliseconds: sign-up replies are waited for 2 seconds instead of the 10 second default.
    /// </summary>
    public int readTimout = 2000;

    /// <summary>
    /// Callback for successful signup / login
    /// </summary>
    /// <param name="message">Information of the login result</param>
    public override void Handle(LoginMessage message)
    {
        GameSettings.Instance.LoginToken = message.token;
        GameSettings.Instance.Nickname = message.player.nickname;
        GameSettings.Instance.Email = message.player.email;
        SimpleMenu<MainMenu>.Show();
    }

    /// <summary>
    /// Try to signup with e-mail, password and nickname
    /// </summary>
    /// <param name="email">E-mail to be used</param>
    /// <param name="password">Password to be used</param>
    /// <param name="nickname">Nickname to be used</param>
    public void SignUp(string email, string password, string nickname)
    {
        Send(new SignUpCommand(email, password, nickname), readTimout);
    }
}

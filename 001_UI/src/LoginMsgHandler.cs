/*
 * Sends a login request with the default timeout and, on SUCCESS, stores the user data; other
 * statuses and errors produce no UI.
 */
using System;
using Protocol;

public class LoginMsgHandler : MessageHandler<LoginMessage>
{
    public override void Handle(LoginMessage message)
    {
        if ("SUCCESS".Equals(message.status))
        {
            GameSettings.Instance.SetUserData(message.token, message.player.nickname, message.player.email);
        }
    }

    public void Login(string email, string password)
    {
        Send(new LoginCommand(email, password));
    }

    public override void HandleError(MessageHandler<LoginMessage>.Error error)
    {
    }
}

/*
 * Sends a login request with readTimout as its read timeout. On SUCCESS it stores token, nickname
 * and email and opens the main menu; any other status shows a fixed error message.
 */
using System;
using UnityEngine;
using DralaLin.UI;
using Protocol;

public class LoginMessageHandler : GUIMessageHandler<LoginMessage>
{
    public int readTimout = 2000;

	public override void Handle(LoginMessage message)
	{
        if ("SUCCESS".Equals(message.status))
        {
            GameSettings.Instance.SetUserData(message.token, message.player.nickname, message.player.email);
            SimpleMenu<MainMenu>.Show();
        }
    	else
		{
            MessageMenu.ShowError("LOGIN FEHLER", "Login fehlgeschlagen...");
        }
    }
	
	public void Login(string email, string password)
    {
        Send(new LoginCommand(email, password), readTimout);
    }
}

/*
 * Requests one page of high scores and fills the score menu from the reply. GetHighScore asks for
 * six entries of a challenge starting at firstResult, optionally around the player's own position.
 * Handle clears the list, adds one entry per record, then reports the total and first index so the
 * menu can page.
 */
using System;
using System.Globalization;
using UnityEngine;

public class HighScoreMessageHandler : MessageHandler<Protocol.HighScoreMessage>
{
    public override void Handle(Protocol.HighScoreMessage message)
    {
        DralaLin.UI.Menu<ScoreMenu>.Instance.highscoreDisplay.Clear();

        if (message.totalCount > 0 && message.jumps != null)
        {
            foreach (Protocol.JumpRecord jumpRecord in message.jumps)
            {
                // Numbers arrive as strings and are parsed with the invariant culture, so a dot is
                // the decimal separator. A record counts as the player's own when its email equals
                // the stored one.
                DralaLin.UI.Menu<ScoreMenu>.Instance.highscoreDisplay.Add(new HighscoreDisplayEntry(
                    jumpRecord.player.nickname, 
                    float.Parse(jumpRecord.distance, CultureInfo.InvariantCulture), 
                    float.Parse(jumpRecord.points, CultureInfo.InvariantCulture),
                    float.Parse(jumpRecord.exactPoints, CultureInfo.InvariantCulture),
                    GameSettings.Instance.Email.Equals(jumpRecord.player.email),
                    jumpRecord.player.mark));
            }
        }

        DralaLin.UI.Menu<ScoreMenu>.Instance.OnHighscoreReceived((int)message.totalCount, message.firstResult);
    }

    public void GetHighScore(string challenge, bool myPosition, int firstResult)
    {
        Protocol.GetHighScoreCommand command = new Protocol.GetHighScoreCommand();
        command.challenge = challenge;
        command.firstResult = firstResult;
        command.pageSize = 6;
        command.myPosition = myPosition;

        Send(command);
    }

    public override void HandleError(MessageHandler<Protocol.HighScoreMessage>.Error error)
    {
        DralaLin.UI.Menu<ScoreMenu>.Instance.OnHighscoreError();
    }
}

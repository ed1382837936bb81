/*
 * Sends a jump's results and shows the rank the server returns. Handle stores the rank in settings
 * even when no points menu exists. Errors are logged and passed to the points menu.
 */
using System;
using System.Globalization;
using DralaLin.UI;
using Protocol;

public class ResultMessageHandler : MessageHandler<ResultMessage>
{
	public override void Handle(ResultMessage message)
	{
        GameSettings.Instance.highscoreRank = message.position;
        if (Menu<PointsMenu>.Instance != null)
        {
            Menu<PointsMenu>.Instance.SetRank(message.position);
        }
    }

    public override void HandleError(MessageHandler<ResultMessage>.Error error)
    {
        UnityEngine.Debug.LogWarning(error.Title + ": " + error.Message);
        PointsMenu.SetServerError(error.Message);
    }

    public void SendResult(String challenge, float rankingPoints, float totalPoints, float jumpDistance, float windDistance, float posePoints)
    {
        // Values are formatted with the invariant culture, so the decimal separator is always a
        // dot, whatever the device locale.
        Send(new RecordJumpCommand(
            challenge,
            rankingPoints.ToString(CultureInfo.InvariantCulture),
            totalPoints.ToString(CultureInfo.InvariantCulture),
            jumpDistance.ToString(CultureInfo.InvariantCulture),
            windDistance.ToString(CultureInfo.InvariantCulture),
            posePoints.ToString(CultureInfo.InvariantCulture)));
    }
}

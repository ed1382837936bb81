/*
 * Receives challenge messages and does nothing with their content.
 */
using UnityEngine;
using DralaLin.UI;
using Protocol;

public class ChallengesHandler : GUIMessageHandler<ChallengesMessage>
{
	public override void Handle(ChallengesMessage message)
	{
    }
}

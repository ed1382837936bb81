/*
 * Shows each server error message in the error menu with its title and text.
 */
using DralaLin.UI;
using Protocol;

public class ErrorMessageHandler : GUIMessageHandler<ErrorMessage>
{	
	public override void Handle(ErrorMessage message)
	{
        MessageMenu.ShowError(message.title, message.message);
    }
}

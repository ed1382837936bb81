/*
 * Base for handlers that show connection and server errors in the shared error menu.
 */
using DralaLin.UI;

public abstract class GUIMessageHandler<T> : MessageHandler<T>
{
    public override void HandleError(Error error)
    {
        MessageMenu.ShowError(error.Title, error.Message);
    }
}

/*
 * Base component linking a typed reply handler to ServerCommunication. Send passes the handler
 * itself as the listener. Replies come back through OnSuccess, cast to T. Connection failures and
 * server error messages become an Error passed to HandleError.
 */
using System;

public abstract class MessageHandler<T>  : UnityEngine.MonoBehaviour, ICommandListener
{
    private Error error;

    public abstract void Handle(T message);
    public abstract void HandleError(Error error);

    public class Error
    {
        public Error(string title, string message)
        {
            Title = title;
            Message = message;
        }

        public string Title { private set; get; }
        public string Message { private set; get; }
    }

    public Type GetMessageType()
    {
        return typeof(T);
    }

    public void Send(object command)
    {
        ServerCommunication.Instance.Send(command, this);
    }

    public void Send(object command, int readTimeout)
    {
        ServerCommunication.Instance.Send(command, this, readTimeout);
    }

    public void OnSuccess(object message)
    {
        // The cast throws if the message is not of type T.
        T msg = (T)message;
        Handle(msg);
    }

    public void OnConnectionError()
    {
        // Titles are localized, with German fallback text.
        HandleError(new Error(UILocalization.Instance.Localize("ConnectionError", "Verbindungsfehler"), UILocalization.Instance.Localize("NoConnection", "Keine Verbindung zum Server!")));
    }

    public void OnErrorMessage(Protocol.ErrorMessage errorMessage)
    {
        HandleError(new Error(errorMessage.title, errorMessage.message));
    }
}

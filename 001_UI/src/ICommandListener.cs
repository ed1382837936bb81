/// <summary>
/// Receives the outcome of a command sent through ServerCommunication.
/// </summary>
public interface ICommandListener
{
    void OnSuccess(object message);
    void OnConnectionError();
    void OnErrorMessage(Protocol.ErrorMessage errorMessage);
}

public delegate void SuccessCallback<T>(T value);
public delegate void FailureCallback(System.Exception e);

namespace Assets.scripts.utils
{
    /// <summary>
    /// The steps of one command in ServerCommunication; the field starts at READY_TO_SEND.
    /// </summary>
    public enum ProgressState
    {
        READY_TO_SEND,
        REQUEST,
        CONNECT,
        RESPONSE
    }
}

namespace DralaLin.UI
{
    /// <summary>
    /// The icon that MessageMenu shows beside a message.
    /// </summary>
    public enum MessageIcon
    {
        None,
        Success,
        Cancel,
        Ad
    }
}

namespace DralaLin.Ad
{
    /// <summary>
    /// Asks for a video ad before a jump.
    /// </summary>
    public class ShowAdEvent
    {
    }

    public class ShowAdFinishedEvent
    {
    }

    public class ShowAdSkippedEvent
    {
    }

    public class ShowAdFailedEvent
    {
    }
}

namespace DralaLin.UI
{
    /// <summary>
    /// Published when a button of the UI is clicked.
    /// </summary>
    public class UIButtonClickedEvent
    {
    }
}

using UnityEngine;
using DralaLin.UI;

/// <summary>
/// The points screen's banner over a server error.
/// </summary>
public class ServerHint : MonoBehaviour
{
    public void Show()
    {
        UIUtils.ShowPanel(gameObject);
    }
}

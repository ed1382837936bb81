using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu's ticker line.
/// </summary>
public class NewsTicker : MonoBehaviour
{
    public void SetText(string text)
    {
        GetComponent<Text>().text = text;
    }
}

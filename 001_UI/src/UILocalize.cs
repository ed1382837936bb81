/*
 * Replaces the sibling Text's string with the translation for key, either in Start or when
 * UILocalization pushes a value.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class UILocalize : MonoBehaviour
{
    public string key;
 
    private Text text;
 
    void Start()
    {
        text = GetComponent<Text>();
        text.text = UILocalization.Instance.Localize(key, text.text);
    }
 
    public void Localize(string s)
    {
        // UILocalization.Awake can call this before Start has run, so the Text is fetched lazily
        // here.
        if (text == null)
        {
            text = GetComponent<Text>();
        }
 
        if (text != null)
        {
            text.text = s;
        }
    }
}

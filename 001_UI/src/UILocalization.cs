/*
 * Loads key=value translation text for the system language and pushes it into UILocalize
 * components under a canvas. Awake keeps a single Instance and collects the components. It then
 * builds the dictionary and writes each matching value into its component. Localize lets other
 * code look up a key later and fall back to text it supplies. Text is read from the first source
 * found: the language file in persistent data, a Resources asset for that language, then the
 * English file and the English asset.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
 
public class UILocalization : MonoBehaviour
{
    public Transform canvas;
 
    private Dictionary<string, string> localization;
 
    public static UILocalization Instance { get; private set; }
 
    private void Awake()
    {
        // A later copy destroys its own GameObject and returns before touching Instance, so the
        // first one stays registered.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
 
        Instance = this;
 
        // Passing true includes inactive children, so hidden panels are translated too.
        UILocalize[] localize = canvas.GetComponentsInChildren<UILocalize>(true);
 
        // Must run before the loop, because the dictionary is only created here.
        LoadLocalization();
 
        foreach (UILocalize item in localize)
        {
            string value;
            if (localization.TryGetValue(item.key, out value))
            {
                item.Localize(value);
            }
        }
    }
 
    /// <summary>
    /// Depends on Awake having run, since localization is only created there; an unknown key
    /// returns value unchanged.
    /// </summary>
    public string Localize(string key, string value)
    {
        string localized;
        if (localization.TryGetValue(key, out localized))
        {
            value = localized;
        }
 
        return value;
    }
     
    private void LoadLocalization()
    {
        string lang = Application.systemLanguage.ToString();
        string localizationFolderPath = Path.Combine(Application.persistentDataPath, "Localization");
        // CreateDirectory does nothing if the folder already exists.
        Directory.CreateDirectory(localizationFolderPath);
 
        string filePath = Path.Combine(localizationFolderPath, lang + ".txt");
 
        string text = string.Empty;
 
        if (File.Exists(filePath))
        {
            text = File.ReadAllText(filePath);
        }
        else
        {
            TextAsset textAsset = Resources.Load("Localization/" + lang) as TextAsset;
            if (textAsset != null)
            {
                text = textAsset.text;
            }
            else
            {
                filePath = Path.Combine(localizationFolderPath, "English.txt");
                if (File.Exists(filePath))
                {
                    text = File.ReadAllText(filePath);
                }
                else
                {
                    textAsset = Resources.Load("Localization/English") as TextAsset;
                    if (textAsset != null)
                    {
                        text = textAsset.text;
                    }
                }
            }
        }
 
        // If no source is found, the dictionary stays empty and every lookup falls back.
        localization = new Dictionary<string, string>();
 
        if (!string.IsNullOrEmpty(text))
        {
            string[] lines = text.Split('\n');
            foreach (string l in lines)
            {
                // A limit of 2 splits at the first '=' only, so "title=a=b" maps "title" to "a=b".
                // Lines with no '=' are skipped, and a repeated key keeps its last value.
                string[] parts = l.Split(new char[] { '=' }, 2);
                if (parts.Length == 2)
                {
                    localization[parts[0]] = parts[1];
                }
            }
        }
 
    }
 
}

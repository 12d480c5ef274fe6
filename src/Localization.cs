using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts in the player's language, from the tables in Resources/Localization (one "key=value" line
/// per text, a file per language named after it). The language is saved in settings "lang" as a
/// SystemLanguage name; a language without a table reads English, and a key missing from the
/// table reads as itself. The component is the language picker's target.
/// </summary>
public class Localization : MonoBehaviour
{
    private static Dictionary<string, string> texts;
    private static SystemLanguage textsLanguage;

    public static SystemLanguage CurrentLanguage
    {
        get
        {
            SystemLanguage language;
            if (Enum.TryParse(Saving.getData(Saving.Player.settings, "lang"), out language))
            {
                return language;
            }
            return SystemLanguage.English;
        }
    }

    public static string GetString(string key)
    {
        SystemLanguage language = CurrentLanguage;
        if (texts == null || textsLanguage != language)
        {
            Load(language);
        }

        string text;
        if (texts.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }

    private static void Load(SystemLanguage language)
    {
        TextAsset table = Resources.Load<TextAsset>("Localization/" + language.ToString());
        if (table == null)
        {
            table = Resources.Load<TextAsset>("Localization/" + SystemLanguage.English.ToString());
        }

        texts = new Dictionary<string, string>();
        textsLanguage = language;
        foreach (string line in table.text.Split('\n'))
        {
            int split = line.IndexOf('=');
            if (split > 0)
            {
                texts[line.Substring(0, split)] = line.Substring(split + 1).TrimEnd('\r');
            }
        }
    }

    /// <summary>
    /// A language button of the menuLanguage panel, with a SystemLanguage name ("English",
    /// "Russian"): saves it and shows every text again in it.
    /// </summary>
    public void SelectLanguage(string language)
    {
        AudioManager.Instance.PlayUI(AudioManager.UI.Button);
        Saving.setData(Saving.Player.settings, "lang", language);
        ShowTexts();
    }

    /// <summary>
    /// Shows every text again in the saved language: the labels, the level and cup names and the
    /// level prices.
    /// </summary>
    public static void ShowTexts()
    {
        foreach (LangText text in FindObjectsOfType(typeof(LangText)))
        {
            text.Refresh();
        }
        MenuTravel.Instance.UpdateLvlNames();
        MenuTravel.Instance.UpdateLvls();
        MenuCups.Instance.UpdateLvlNames();
    }
}

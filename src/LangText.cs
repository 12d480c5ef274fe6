using TMPro;
using UnityEngine;

/// <summary>
/// A label on the TextMeshProUGUI beside it. Given a key (TextLang, or the serialized key of a
/// fixed label) it shows that key's text in the current language and shows it again when the
/// language changes or the label is enabled; given raw text (Text) it forgets the key.
/// </summary>
public class LangText : MonoBehaviour
{
    [SerializeField] private string key;

    private TextMeshProUGUI text_lang;

    public string TextLang
    {
        set
        {
            key = value;
            Refresh();
        }
    }

    public string Text
    {
        set
        {
            key = string.Empty;
            text_lang.text = value;
        }
    }

    private void Awake()
    {
        text_lang = GetComponent<TextMeshProUGUI>();
    }

    private void OnEnable()
    {
        Refresh();
    }

    /// <summary>
    /// Shows the key's text again; a label holding raw text keeps it.
    /// </summary>
    public void Refresh()
    {
        if (!string.IsNullOrEmpty(key))
        {
            text_lang.text = Localization.GetString(key);
        }
    }
}

/*
 * Sets the LangText to the "NewTsk" entry for an active task and clears its text otherwise.
 */
using UnityEngine;

public class CupTasksStat : MonoBehaviour
{
    private LangText lang;

    private void Awake()
    {
        lang = GetComponent<LangText>();
    }

    public void ActiveTask()
    {
        lang.TextLang = "NewTsk";
    }

    public void DeactiveTask()
    {
        lang.Text = string.Empty;
    }
}

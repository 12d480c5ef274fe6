// SKELETON: to be replaced
using UnityEngine;
public class LangText : MonoBehaviour
{
    public string Text { set { } }
    public string TextLang { set { } }
}

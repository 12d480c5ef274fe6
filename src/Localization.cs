// SKELETON: to be replaced
using UnityEngine;
public static class Localization
{
    public static SystemLanguage CurrentLanguage { get; private set; }
    public static string GetString(string key) { return key; }
}

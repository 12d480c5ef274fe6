// Stand-in for Unity Analytics' data-privacy plug-in (UnityEngine.Analytics.DataPrivacy): the
// opt-out status always comes back as "not opted out".
using System;

namespace UnityEngine.Analytics
{
    public static class DataPrivacy
    {
        public static void FetchOptOutStatus(Action<bool> optOutAction)
        {
            optOutAction?.Invoke(false);
        }
    }
}

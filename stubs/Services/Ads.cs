// Stand-in for the ad network: an ad, simple (interstitial) or rewarded, plays at once and reports
// that it was watched to the end.
using System;

namespace Services
{
    public static class Ads
    {
        public static void ShowInterstitial(Action onClosed)
        {
            Stubs.Host.Print("Ads: interstitial watched");
            onClosed();
        }

        /// <summary>
        /// Calls back with true: the ad was watched to the end.
        /// </summary>
        public static void ShowRewarded(Action<bool> onFinished)
        {
            Stubs.Host.Print("Ads: rewarded watched");
            onFinished(true);
        }
    }
}

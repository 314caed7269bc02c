using System;
using Android.Content;
using Android.Gms.Ads;

namespace OnlineServices
{
    /// <summary>
    /// Builds and requests the full-page (interstitial) ad that TopicShow shows.
    /// </summary>
    public static class Adwrapper
    {
        public static InterstitialAd ConstructFullPageAdd(Context con, string UnitID)
        {
            InterstitialAd ad = new InterstitialAd(con);
            ad.AdUnitId = UnitID;
            return ad;
        }

        public static InterstitialAd CustomBuild(InterstitialAd ad)
        {
            ad.LoadAd(new AdRequest.Builder().Build());
            return ad;
        }
    }

    /// <summary>
    /// Raises Adloaded when the ad it listens to has loaded.
    /// </summary>
    public class adlinstner : AdListener
    {
        public event EventHandler Adloaded;

        public override void OnAdLoaded()
        {
            base.OnAdLoaded();
            Adloaded?.Invoke(this, EventArgs.Empty);
        }
    }
}

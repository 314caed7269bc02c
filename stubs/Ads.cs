// Stand-in for Google Mobile Ads: only the types and members that the app calls. No ad network
// is asked: a requested interstitial loads at once, and nothing is drawn.
using System;
using Android.Content;
using Android.Views;

namespace Android.Gms.Ads
{
    public static class MobileAds
    {
        public static void Initialize(Context context, string applicationCode)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdView : View
    {
        public AdView(Context context) : base(context)
        {
        }

        public void LoadAd(AdRequest request)
        {
        }
    }

    public abstract class AdListener
    {
        public virtual void OnAdLoaded()
        {
        }
    }

    public class InterstitialAd
    {
        public InterstitialAd(Context context)
        {
        }

        public string AdUnitId { get; set; }
        public AdListener AdListener { get; set; }
        public bool IsLoaded { get; private set; }

        public void LoadAd(AdRequest request)
        {
            if (AdUnitId == null)
                throw new InvalidOperationException("The ad unit ID must be set before LoadAd is called.");
            IsLoaded = true;
            AdListener?.OnAdLoaded();
        }

        /// <summary>
        /// An interstitial is shown once: after Show it is no longer loaded.
        /// </summary>
        public void Show()
        {
            IsLoaded = false;
        }
    }
}

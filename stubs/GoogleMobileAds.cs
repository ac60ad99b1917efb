// Stand-in for the Google Mobile Ads SDK, not the SDK: no network and no real ads. LoadAd makes the
// interstitial loaded at once; Show logs one line and uses it up until the next LoadAd; Destroy
// releases it.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request) => loaded = true;

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (loaded)
            {
                loaded = false;
                UnityEngine.Debug.Log("Interstitial shown: " + adUnitId);
            }
        }

        public void Destroy() => loaded = false;
    }
}

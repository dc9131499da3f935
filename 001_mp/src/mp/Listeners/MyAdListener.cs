/*
 * An ad listener that holds its ad view and takes no action when an ad loads.
 */
using Android.Gms.Ads;

namespace mp.Listeners
{
    public class MyAdListener : AdListener
    {
        private AdView _myAdView;

        public MyAdListener(AdView ad)
        {
            _myAdView = ad;
        }

        public override void OnAdLoaded()
        {
        }
    }
}

/*
 * Gives each of the three activities one banner ad. Their ShowBanner methods pass their adView
 * field to Banner.Show. While that field is null, Banner.Show creates a 50 dp banner, adds it to
 * the screen's banner_container and loads it. It then returns the view, and the caller stores it
 * back.
 */
using Android.App;
using Android.Widget;
using Xamarin.Facebook.Ads;

namespace App2
{
    static class Banner
    {
        /// <summary>
        /// Creates the screen's banner once into its banner_container and loads it; later calls keep
        /// the banner that is there.
        /// </summary>
        internal static AdView Show(Activity activity, AdView adView)
        {
            if (adView == null)
            {
                adView = new AdView(activity, "YOUR_PLACEMENT_ID", AdSize.BannerHeight50);
                activity.FindViewById<LinearLayout>(Resource.Id.banner_container).AddView(adView);
                adView.LoadAd();
            }
            return adView;
        }
    }

    public partial class App
    {
        public partial class SecondActivity
        {
            void ShowBanner()
            {
                // Storing the result back is what makes later calls add no second banner.
                adView = Banner.Show(this, adView);
            }
        }
    }

    public partial class ThirdActivity
    {
        void ShowBanner()
        {
            adView = Banner.Show(this, adView);
        }
    }

    public partial class MainActivity
    {
        void ShowBanner()
        {
            adView = Banner.Show(this, adView);
        }
    }
}

// Stand-ins for the libraries the app binds: Glide (Com.Bumptech.Glide) with Java.Lang.Object, and
// Facebook's Audience Network ads (Xamarin.Facebook.Ads), a plain stand-in with no network where every load fills.
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Java.Lang
{
    public class Object
    {
        readonly int value;

        Object(int value)
        {
            this.value = value;
        }

        public static implicit operator Object(int value) => new Object(value);

        public static explicit operator int(Object value) => value.value;
    }
}

namespace Com.Bumptech.Glide
{
    public class Glide
    {
        Java.Lang.Object model;

        public static Glide With(Context context) => new Glide();

        public Glide Load(Java.Lang.Object model)
        {
            this.model = model;
            return this;
        }

        /// <summary>
        /// Sets the image at once from the wrapped resource id; Glide loads asynchronously and
        /// takes many kinds of model.
        /// </summary>
        public void Into(ImageView view) => view.SetImageResource((int)model);
    }
}

namespace Xamarin.Facebook.Ads
{
    using Android;

    public interface IAd
    {
    }

    public interface IInterstitialAdListener
    {
        void OnAdLoaded(IAd ad);
        void OnInterstitialDisplayed(IAd ad);
        void OnInterstitialDismissed(IAd ad);
    }

    public class AdError
    {
        public AdError(int errorCode)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; }
    }

    public class AdSize
    {
        public static readonly AdSize BannerHeight50 = new AdSize { Height = 50 };
        internal int Height;
    }

    public class AdView : View
    {
        readonly AdSize size;
        bool loaded, destroyed;

        public AdView(Context context, string placementId, AdSize adSize)
        {
            Context = context;
            size = adSize;
        }

        public void LoadAd() => loaded = true;

        public void Destroy() => destroyed = true;

        internal override string Show => $"Banner ad {size.Height} dp: " + (destroyed ? "destroyed" : loaded ? "loaded" : "not loaded");
    }

    public class InterstitialAd : IAd
    {
        internal IInterstitialAdListener Listener;
        bool loaded;

        public InterstitialAd(Context context, string placementId)
        {
        }

        public void SetAdListener(IInterstitialAdListener listener) => Listener = listener;

        public void LoadAd()
        {
            // Every load fills at once and reports OnAdLoaded before returning; the real ad loads
            // over the network and can fail.
            loaded = true;
            Listener?.OnAdLoaded(this);
        }

        public bool Show()
        {
            if (!loaded)
                return false;
            loaded = false;
            Device.Current.Interstitial = this;
            Listener?.OnInterstitialDisplayed(this);
            return true;
        }

        public void Destroy()
        {
            Listener = null;
            loaded = false;
        }
    }
}

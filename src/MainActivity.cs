/*
 * Shows one wallpaper from a resource image array chosen by the "type" extra and lets the user
 * page through it, share it or set it as wallpaper from a toolbar action menu. OnCreate picks the
 * TypedArray into imgs, reads the starting index from the "id2" extra, and wires a click handler
 * that keeps the current index in the label's text. Share and Set both decode the current image,
 * insert it into the media store and hand the resulting URI to a chooser. An interstitial ad is
 * loaded at start and on every eighth menu click, and OnAdLoaded shows it as soon as it loads.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Com.Bumptech.Glide;
using ImageViews.Photo;
using Xamarin.Facebook.Ads;
using static Android.Support.V7.Widget.ActionMenuView;

namespace App2
{
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme.NoActionBar")]

    public partial class MainActivity : AppCompatActivity, NavigationView.IOnNavigationItemSelectedListener,IInterstitialAdListener
    {
        /// <summary>
        /// Loaded in OnCreate, reloaded by CheckInterval and OnError, shown by OnAdLoaded whenever
        /// a load completes, and destroyed in OnDestroy.
        /// </summary>
        InterstitialAd interstitialAd;
        AdView adView;
        /// <summary>
        /// Resource IDs of the current category; assigned once in OnCreate, indexed by the click
        /// handler and the share and set methods, and recycled in OnDestroy, so it must not be read
        /// after that.
        /// </summary>
        TypedArray imgs;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_main);
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);

            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            var drawer = FindViewById<Android.Support.V4.Widget.DrawerLayout>(Resource.Id.drawer_layout);
            // SyncState makes the toolbar icon match the drawer's current open or closed state.
            ActionBarDrawerToggle toggle = new ActionBarDrawerToggle(this, drawer, toolbar, Resource.String.navigation_drawer_open, Resource.String.navigation_drawer_close);
            drawer.AddDrawerListener(toggle);
            toggle.SyncState();
            // Interstitial Ad
            interstitialAd = new InterstitialAd(this, "YOUR_PLACEMENT_ID");
            interstitialAd.SetAdListener(this);
            // The listener is set before LoadAd so that OnAdLoaded and OnError receive the result
            // of this first load.
            interstitialAd.LoadAd();

            var actionView = FindViewById<Android.Support.V7.Widget.ActionMenuView>(Resource.Id.action_toolbar);
            var imageView = FindViewById<ImageViews.Photo.PhotoView>(Resource.Id.imageView1);
            var menu = actionView.Menu;
            // The action items go into the toolbar's ActionMenuView rather than the options menu;
            // the click handler below tells them apart by title.
            this.MenuInflater.Inflate(Resource.Menu.action, menu);
            // Any value not matched below, including null when the extra is missing, falls to the
            // water array, so imgs is always assigned.
            string name = Intent.GetStringExtra("type");
            if (name == "mountains")
            {
                imgs = this.Resources.ObtainTypedArray(Resource.Array.imageIdsMountain);
            }
            else if (name == "flowers")
            {
                imgs = this.Resources.ObtainTypedArray(Resource.Array.imageIds);
            }
            else if (name == "sky")
            {
                imgs = this.Resources.ObtainTypedArray(Resource.Array.imageIdsSky);
            }
            else if (name == "roads")
            {
                imgs = this.Resources.ObtainTypedArray(Resource.Array.imageIdsRoad);
            }
            else if (name == "scenaries")
            {
                imgs = this.Resources.ObtainTypedArray(Resource.Array.imageIdsScenaries);
            }
            else
            {
                imgs = this.Resources.ObtainTypedArray(Resource.Array.imageIdsWater);
            }
            var label = FindViewById<TextView>(Resource.Id.labelval);
            label.Text = Intent.GetStringExtra("id2");
            // The extra is expected as "Image#N" or a bare number; "Image#3" gives i = 3. Text
            // that is not a number once the prefix is removed makes Convert.ToInt32 throw.
            int i = System.Convert.ToInt32(label.Text.Replace("Image#", ""));
            // GetResourceId returns -1 when the index holds no resource, and that value is passed
            // to Glide as it is.
            Glide.With(this).Load(imgs.GetResourceId(i, -1)).Into(imageView);
            // Captured by the click handler, so it counts every menu click in this activity,
            // including titles that match no branch.
            int interval = 0;
            actionView.MenuItemClick += (sender, e) =>
            {
                interval++;
                // The label is the only record of the current index; after the first move it holds
                // a bare number such as "4", which Replace leaves unchanged.
                i = System.Convert.ToInt32(label.Text.Replace("Image#", ""));
                if (e.Item.TitleFormatted.ToString() == "Forward")
                {
                    // Forward stops at the last index: with 10 images length is 9, so from 8 it
                    // moves to 9 and at 9 nothing happens.
                    int length = imgs.Length() - 1;
                    if (i < length)
                    {
                        label.Text = (i + 1).ToString();
                        Glide.With(this).Load(imgs.GetResourceId(i + 1, -1)).Into(imageView);

                    }
                }
                else if (e.Item.TitleFormatted.ToString() == "Back")
                {
                    // Back likewise stops at index 0.
                    if (i != 0)
                    {
                        label.Text = (i - 1).ToString();
                        Glide.With(this).Load(imgs.GetResourceId(i - 1, -1)).Into(imageView);
                    }
                }
                else if(e.Item.TitleFormatted.ToString() == "Share")
                {
                    // Makes sure DCIM/Camera exists on external storage before the image is
                    // written to the media store.
                    CheckDir();
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                    {
                        // From API 23 write permission is checked at runtime; if it is not
                        // granted, this tap only asks for it with request code 2 and shares
                        // nothing.
                        if (CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) != Android.Content.PM.Permission.Granted)
                        {
                            RequestPermissions(new string[]
                                {
                                Android.Manifest.Permission.WriteExternalStorage
                                }, 2);

                        }
                        else
                        {
                            ShareWallpaper(imgs, i);


                        }
                    }
                    else
                    {
                        ShareWallpaper(imgs, i);
                    }
                }              
                else if (e.Item.TitleFormatted.ToString() == "Set")
                {
                    CheckDir();
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                    {
                        if (CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) != Android.Content.PM.Permission.Granted)
                        {
                            RequestPermissions(new string[]
                                {
                                Android.Manifest.Permission.WriteExternalStorage
                                }, 2);

                        }
                        else
                        {
                            SetAsWallpaper(imgs, i);


                        }
                    }
                    else
                    {
                        SetAsWallpaper(imgs, i);
                    }
                }
                // Runs after every branch, so each click counts toward the next ad reload.
                CheckInterval(interval);
            };

            var navigationView = FindViewById<NavigationView>(Resource.Id.nav_view);
            navigationView.SetNavigationItemSelectedListener(this);
        }

        private void ShareWallpaper(TypedArray imgs, int i)
        {
            var bitmap = Android.Graphics.BitmapFactory.DecodeResource(Resources, imgs.GetResourceId(i, -1));
            // InsertImage stores the bitmap in the shared image store, titled with the current
            // time, and returns a content URI string that becomes the stream of the send intent.
            var bmpuri = Android.Net.Uri.Parse(Android.Provider.MediaStore.Images.Media.InsertImage(ContentResolver, bitmap, System.DateTime.Now.ToString(), null));
            var sharingIntent = new Android.Content.Intent(Android.Content.Intent.ActionSend);
            sharingIntent.SetType("image/*");
            sharingIntent.PutExtra(Android.Content.Intent.ExtraStream, bmpuri);
            StartActivity(Intent.CreateChooser(sharingIntent, ("Share Image using")));
           
        }
        private void SetAsWallpaper( TypedArray imgs,int i)
        {
            var bitmap = Android.Graphics.BitmapFactory.DecodeResource(Resources, imgs.GetResourceId(i, -1));
            var bmpuri = Android.Net.Uri.Parse(Android.Provider.MediaStore.Images.Media.InsertImage(ContentResolver, bitmap, System.DateTime.Now.ToString(), null));
            // ActionAttachData with the image URI lets the chooser offer apps that can use the
            // image, such as wallpaper setters; the "mimeType" extra repeats the type for
            // receivers that read it there.
            var sharingIntent = new Android.Content.Intent(Android.Content.Intent.ActionAttachData);
            sharingIntent.AddCategory(Android.Content.Intent.CategoryDefault);
            sharingIntent.SetDataAndType(bmpuri,"image/jpeg");
            sharingIntent.PutExtra("mimeType", "image/jpeg");
            StartActivity(Intent.CreateChooser(sharingIntent, "Set as:"));

        }
        private void CheckInterval(int interval)
        {
            // interval is already 1 on the first click, so a reload happens on the 8th, 16th and
            // later multiples; each successful load is then shown by OnAdLoaded.
            if (interval % 8 == 0)
            {
                interstitialAd.LoadAd();
            }
        }
        private void CheckDir()
        {
            try
            {
                // Directories are made one level at a time with Mkdir, so DCIM must exist before
                // Camera; any exception is swallowed and the caller carries on.
                Java.IO.File f = new Java.IO.File(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath 
                    + Java.IO.File.Separator + "DCIM");
                if (!f.Exists())
                {
                    f.Mkdir();
                }
                f = new Java.IO.File(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + Java.IO.File.Separator + "DCIM" 
                    + Java.IO.File.Separator + "Camera");
                if (!f.Exists())
                {
                    f.Mkdir();
                }
            }
            catch
            {

            }
        }


        public void OnInterstitialActivityDestroyed()
        {

        }

        public void OnInterstitialDismissed(IAd p0)
        {
           ShowBanner();
        }

        public void OnInterstitialDisplayed(IAd p0)
        {

        }

        public void OnAdClicked(IAd p0)
        {

        }

        public void OnAdLoaded(IAd p0)
        {
            if(interstitialAd !=null)
            {
                // Shows the ad after every successful load, including reloads from CheckInterval
                // and OnError.
                interstitialAd.Show();
            }
        }

        public void OnError(IAd p0, AdError p1)
        {
            // Only this error code triggers another load; any other error leaves the ad unloaded
            // until the next CheckInterval reload.
            if(p1.ErrorCode == 2009)
            {
                
                if(interstitialAd != null)
                {
                    interstitialAd.LoadAd();
                }
            }
        }

        public void OnLoggingImpression(IAd p0)
        {
            
        }

        public override void OnBackPressed()
        {
            var drawer = FindViewById<Android.Support.V4.Widget.DrawerLayout>(Resource.Id.drawer_layout);
            // Back first closes an open drawer and leaves the activity only when the drawer is
            // already closed.
            if (drawer.IsDrawerOpen(Android.Support.V4.View.GravityCompat.Start))
            {
                drawer.CloseDrawer(Android.Support.V4.View.GravityCompat.Start);
            }
            else
            {
                base.OnBackPressed();
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.main, menu);
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Options handling is shared through CommonFunctions, which returns true for every
            // item.
            return CommonFunctions.OptionsItemSelected(item.ItemId,this);
        }

        public bool OnNavigationItemSelected(IMenuItem item)
        {
            Intent intent = new Intent(this, typeof(App.SecondActivity));           
            // The call either fills the "type" extra and starts this intent, opens the policy
            // page, or for Exit finishes every activity in this task; the returned intent is not
            // used further.
            intent = CommonFunctions.NavigationItemSelected(this, intent,item.TitleFormatted.ToString(), this);      
            
            var drawer = FindViewById<Android.Support.V4.Widget.DrawerLayout>(Resource.Id.drawer_layout);
            // The drawer is closed whichever item was chosen.
            drawer.CloseDrawer(Android.Support.V4.View.GravityCompat.Start);
            return true;
        }

        protected override void OnDestroy()
        {
            if(adView != null)
            { adView.Destroy(); }
            if(interstitialAd != null)
            { interstitialAd.Destroy(); }
            // imgs is set on every path through OnCreate, so it needs no null check here.
            imgs.Recycle();
            base.OnDestroy();
        }
        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
        }
    }
}

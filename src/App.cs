/*
 * Runs a small image gallery: the launcher activity, ThirdActivity, shows category cards, and
 * tapping one starts SecondActivity with a "type" extra that names the category. SecondActivity
 * passes that string to RecyclerAdapter, which chooses an image resource array by exact match and
 * uses imgs1 for any other value, including "fountain" and null. Each grid cell's RecyclerHolder
 * opens MainActivity with the cell's label and type texts when tapped. Both activities set up the
 * same toolbar, drawer and options menu, hand menu and navigation handling to CommonFunctions, and
 * call ShowBanner as the last step of OnCreate.
 */
using System;
using Android.App;
using Android.Content;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Widget;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V4.View;
using Android.Views;
using static Android.OS.Environment;
using Android.Content.Res;

using Android.OS;
using Java.IO;
using Android.Provider;
using Android.Graphics;
using Com.Bumptech.Glide;
using Java.Lang;
using Xamarin.Facebook.Ads;
using Android.Runtime;

namespace App2
{
    public partial class App
    {
        [Activity(Label = "@string/app_name", Theme = "@style/AppTheme.NoActionBar", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
        public partial class SecondActivity : AppCompatActivity, NavigationView.IOnNavigationItemSelectedListener
        {
            /// <summary>
            /// Banner view destroyed in OnDestroy only when it is not null.
            /// </summary>
            private AdView adView;

            protected override void OnDestroy()
            {
                if (adView != null)
                {
                    adView.Destroy();
                }
                base.OnDestroy();
                // Setting the adapter to null makes RecyclerView call OnDetachedFromRecyclerView
                // on the old adapter, which recycles that adapter's TypedArray.
                FindViewById<RecyclerView>(Resource.Id.recyclerView).SetAdapter(null);
                // Forces a managed collection right after the adapter and the images it referenced
                // are released.
                GC.Collect();
            }

            protected override void OnCreate(Android.OS.Bundle savedInstanceState)
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.activity_download);
                Android.Support.V7.Widget.Toolbar toolbar = this.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                SetSupportActionBar(toolbar);

                Android.Support.V4.Widget.DrawerLayout drawer = this.FindViewById<Android.Support.V4.Widget.DrawerLayout>(Resource.Id.drawer_layout);
                ActionBarDrawerToggle toggle = new ActionBarDrawerToggle(this, drawer,
                    toolbar, Resource.String.navigation_drawer_open, Resource.String.navigation_drawer_close);

                drawer.AddDrawerListener(toggle);
                // SyncState sets the toolbar's drawer icon to match whether the drawer is open or
                // closed right now.
                toggle.SyncState();

                NavigationView navigationView = this.FindViewById<NavigationView>(Resource.Id.nav_view);
                navigationView.SetNavigationItemSelectedListener(this);

                // Any exception while building the grid is shown as a long toast, so the screen
                // stays open with an empty list and ShowBanner still runs.
                try
                {
                    // Null when the starting intent carries no "type" extra, and the adapter then
                    // falls through to its default array, imgs1.
                    var itemstype = this.Intent.GetStringExtra("type");

                    var recyclerView = FindViewById<RecyclerView>(Resource.Id.recyclerView);
                    recyclerView.SetAdapter(new RecyclerAdapter(itemstype, this));
                    // Three columns, so positions 0 to 2 fill the first row and position 3 starts
                    // the second.
                    recyclerView.SetLayoutManager(new Android.Support.V7.Widget.GridLayoutManager(this, 3));

                }
                catch (System.Exception ex)
                {
                    Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
                }

                ShowBanner();
            }

            public override void OnBackPressed()
            {
                Android.Support.V4.Widget.DrawerLayout drawer = FindViewById<Android.Support.V4.Widget.DrawerLayout>(Resource.Id.drawer_layout);
                // ClearTop finishes this grid and every screen down to the old home, which a new
                // home screen replaces.
                if (drawer.IsDrawerOpen((int)GravityFlags.Start))
                    drawer.CloseDrawer((int)GravityFlags.Start);
                else
                    StartActivity(new Intent(this, typeof(ThirdActivity)).AddFlags(ActivityFlags.ClearTop));
            }

            public override bool OnCreateOptionsMenu(IMenu menu)
            {
                MenuInflater.Inflate(Resource.Menu.action_menu, menu);
                return true;
            }


            public bool OnNavigationItemSelected(IMenuItem item)
            {
                // The intent targets this same activity, and CommonFunctions receives it together
                // with the item's visible title, so the choice is keyed by title text, not by item
                // id.
                Intent intent = new Intent(this, typeof(SecondActivity));
                CommonFunctions.NavigationItemSelected(this, intent, item.TitleFormatted.ToString(), this);
                FindViewById<Android.Support.V4.Widget.DrawerLayout>(Resource.Id.drawer_layout).CloseDrawer((int)GravityFlags.Start);
                return true;
            }

            public override bool OnOptionsItemSelected(IMenuItem item)
            {
                // The bool from CommonFunctions tells Android whether the item was handled.
                return CommonFunctions.OptionsItemSelected(item.ItemId, this);
            }
        }
    }
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme.NoActionBar", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation, MainLauncher = true)]
    public partial class ThirdActivity : AppCompatActivity, NavigationView.IOnNavigationItemSelectedListener
    {
        private AdView adView;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_homepage);
            Android.Support.V7.Widget.Toolbar toolbar = this.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);

            var drawer = FindViewById<Android.Support.V4.Widget.DrawerLayout>(Resource.Id.drawer_layout);
            ActionBarDrawerToggle toggle = new ActionBarDrawerToggle(this, drawer, toolbar, Resource.String.navigation_drawer_open, Resource.String.navigation_drawer_close);
            drawer.AddDrawerListener(toggle);
            toggle.SyncState();

            var navigationView = FindViewById<NavigationView>(Resource.Id.nav_view);
            navigationView.SetNavigationItemSelectedListener(this);
            // All six cards share one handler, which tells them apart by view id.
            FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.card2).Click += Card_Click;
            FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.card4).Click += Card_Click;
            FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.card3).Click += Card_Click;
            FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.card5).Click += Card_Click;
            FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.card7).Click += Card_Click;
            FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.card6).Click += Card_Click;



            try
            {
                // Runtime permission requests exist only from Android 6.0 (API 23) on; older
                // versions grant manifest permissions at install.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                {
                    if (CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) != Android.Content.PM.Permission.Granted)
                    {
                        // Request code 1 identifies this request in any permission result
                        // callback. The empty catch below swallows failures so that OnCreate still
                        // reaches ShowBanner.
                        RequestPermissions(new string[] { Android.Manifest.Permission.WriteExternalStorage }, 1);
                    }
                }

            }
            catch { }

            ShowBanner();
        }
        protected override void OnDestroy()
        {
            if (adView != null)
            {
                adView.Destroy();
            }
            base.OnDestroy();
        }
        private void Card_Click(object sender, EventArgs e)
        {
            Android.Support.V7.Widget.CardView card = sender as Android.Support.V7.Widget.CardView;

            // The intent is built on the application context, but StartActivity is called on this
            // activity, so the new screen joins the current task.
            Intent i = new Intent(Android.App.Application.Context, typeof(App.SecondActivity));
            // For example, card4 sends "flowers", which the adapter maps to imgs. card3 sends
            // "fountain", which has no branch in the adapter and so shows imgs1. If no id matches,
            // no extra is added and the grid receives null.
            if (card.Id == Resource.Id.card2)
            {
                i.PutExtra("type", "mountains");
            }
            else if (card.Id == Resource.Id.card4)
            {
                i.PutExtra("type", "flowers");
            }
            else if (card.Id == Resource.Id.card3)
            {
                i.PutExtra("type", "fountain");
            }
            else if (card.Id == Resource.Id.card5)
            {
                i.PutExtra("type", "roads");
            }
            else if (card.Id == Resource.Id.card7)
            {
                i.PutExtra("type", "sky");
            }
            else if (card.Id == Resource.Id.card6)
            {
                i.PutExtra("type", "scenaries");
            }

            StartActivity(i);
        }

        public override void OnBackPressed()
        {
            var drawer = FindViewById<Android.Support.V4.Widget.DrawerLayout>(Resource.Id.drawer_layout);
            if (drawer.IsDrawerOpen((int)GravityFlags.Start))
                drawer.CloseDrawer((int)GravityFlags.Start);
            else
                this.FinishAffinity();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.action_menu, menu);
            return true;
        }


        public bool OnNavigationItemSelected(IMenuItem item)
        {
            Intent intent = new Intent(this, typeof(App.SecondActivity));
            CommonFunctions.NavigationItemSelected(this, intent, item.TitleFormatted.ToString(), this);
            FindViewById<Android.Support.V4.Widget.DrawerLayout>(Resource.Id.drawer_layout).CloseDrawer((int)GravityFlags.Start);
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            return CommonFunctions.OptionsItemSelected(item.ItemId, this);
        }
    }
    /// <summary>
    /// Holds the three views of one grid cell. They are looked up once per inflated row and reused
    /// each time the row is bound again.
    /// </summary>
    public class RecyclerHolder : RecyclerView.ViewHolder
    {
        public ImageView image { get; private set; }

        public TextView text { get; private set; }
        public TextView type { get; private set; }

        public RecyclerHolder(View itemView) : base(itemView)
        {
           image = (ImageView)itemView.FindViewById(Resource.Id.image2);
            text = (TextView)itemView.FindViewById(Resource.Id.recyclerView_liste);
            type = (TextView)ItemView.FindViewById(Resource.Id.recyclerView_type);

            // Attached once per holder. Because it reads text.Text and type.Text only at click
            // time, a recycled holder sends the values of whichever item is currently bound to it.
            itemView.Click += (sender, e) =>
             {
                 Context context = itemView.Context;
                 Intent intent = new Intent(context, typeof(MainActivity));
                 // "id2" carries the label string, for example "Image#4", not a numeric id.
                 intent.PutExtra("id2", text.Text);
                 intent.PutExtra("type", type.Text);
                 context.StartActivity(intent);
             };
        }
    }

public class RecyclerAdapter : RecyclerView.Adapter
    {
        string itemstype;
        /// <summary>
        /// Obtained in the constructor, read by ItemCount and OnBindViewHolder, and recycled in
        /// OnDetachedFromRecyclerView. After that it must not be read again.
        /// </summary>
        private Android.Content.Res.TypedArray imgs;
        Context context;

        public RecyclerAdapter(string type, Context context)
        {
            itemstype = type;
            this.context = context;
            // The comparisons are exact and case-sensitive, so "Flowers" or null falls to the
            // final branch and loads imgs1.
            if (type == "mountains")
                imgs = context.Resources.ObtainTypedArray(Resource.Array.imgs2);
            else if (type == "flowers")
                imgs = context.Resources.ObtainTypedArray(Resource.Array.imgs);
            else if (type == "sky")
                imgs = context.Resources.ObtainTypedArray(Resource.Array.imgs5);
            else if (type == "roads")
                imgs = context.Resources.ObtainTypedArray(Resource.Array.imgs3);
            else if (type == "scenaries")
                imgs = context.Resources.ObtainTypedArray(Resource.Array.imgs4);
            else
                imgs = context.Resources.ObtainTypedArray(Resource.Array.imgs1);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.recyclerview_row, parent, false);

            return new RecyclerHolder(itemView);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            RecyclerHolder vh = viewHolder as RecyclerHolder;

            // The label uses the zero-based position, so the first cell reads "Image#0" and the
            // tenth reads "Image#9".
            vh.text.SetText("Image#" + position.ToString(), TextView.BufferType.Normal);

            vh.type.Text = itemstype;

            // GetResourceId returns the default -1 when the entry at position is not a resource
            // reference. Glide loads the drawable asynchronously into the ImageView, with the
            // request tied to the adapter's context.
            Glide.With(context).Load(imgs.GetResourceId(position, -1)).Into(vh.image);
        }
        public override void OnDetachedFromRecyclerView(RecyclerView recyclerView)
        {
            // Recycle returns the TypedArray to the system. The same adapter instance cannot be
            // attached again without obtaining a new array.
            imgs.Recycle();
        }
        public override int ItemCount
        {
            // One cell for each entry of the chosen array, so the grid's size follows the resource
            // array.
            get { return imgs.Length(); }
        }
    }

    internal interface IRecyclerViewClickListener
    {
        void onclick(View view, int position);
    }
}

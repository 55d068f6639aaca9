// Stand-in for Android's activities, contexts and intents (Android.App, Android.Content, Android.OS,
// Android.Runtime and the support library's AppCompatActivity), run by the stand-in device.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }
        public bool IsApplication { get; set; }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public enum BuildVersionCodes
    {
        M = 23,
        P = 28
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// The API level is fixed at P (28) here; on Android it is the level of the device the
            /// app runs on.
            /// </summary>
            public static readonly BuildVersionCodes SdkInt = BuildVersionCodes.P;
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        public Resources Resources => Device.Current.Resources;
        public ContentResolver ContentResolver { get; } = new ContentResolver();

        /// <summary>
        /// Here the target activity is made, stacked and created before this call returns; Android
        /// starts it asynchronously, after the call.
        /// </summary>
        public void StartActivity(Intent intent) => Device.Current.Start(intent);
    }

    public class ContentResolver
    {
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 67108864
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionAttachData = "android.intent.action.ATTACH_DATA";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        internal readonly Type Component;
        internal readonly string Action;
        internal Net.Uri Data;
        internal readonly Dictionary<string, object> Extras = new Dictionary<string, object>();
        readonly List<string> categories = new List<string>();
        string mimeType;
        internal ActivityFlags Flags;

        /// <summary>
        /// The context is ignored here and only the class is kept; Android takes the package name
        /// from it.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public Intent(string action, Net.Uri uri = null)
        {
            Action = action;
            Data = uri;
        }

        public Intent PutExtra(string name, object value)
        {
            Extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) => Extras.GetValueOrDefault(name) as string;

        public Intent SetType(string type)
        {
            mimeType = type;
            return this;
        }

        public Intent SetDataAndType(Net.Uri data, string type)
        {
            Data = data;
            return SetType(type);
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent AddCategory(string category)
        {
            categories.Add(category);
            return this;
        }

        public static Intent CreateChooser(Intent target, string title) => new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);

        public override string ToString() => string.Join(" ", new[] { Action, mimeType, Data?.ToString() }
            .Concat(categories).Concat(Extras.Select(e => e.Key + "=" + e.Value)).Where(s => s != null));
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public bool MainLauncher { get; set; }
    }

    public static class Application
    {
        public static Context Context { get; } = new Context();
    }

    public class Activity : Context
    {
        internal View Content;
        internal readonly MenuBuilder OptionsMenu = new MenuBuilder();

        public Intent Intent { get; set; }
        public MenuInflater MenuInflater => new MenuInflater(this);

        public void SetContentView(int layoutResID) => Content = LayoutInflater.From(this).Inflate(layoutResID, null, false);

        public T FindViewById<T>(int id) where T : View => Content.FindViewById<T>(id);

        protected internal virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected internal virtual void OnDestroy()
        {
        }

        protected virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu) => false;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual void OnBackPressed() => Finish();

        public void Finish()
        {
            // Here the activity leaves the stack and gets OnDestroy at once; on Android, Finish
            // only asks for this, and OnDestroy comes later.
            if (Device.Current.Stack.Remove(this))
                OnDestroy();
        }

        public void FinishAffinity()
        {
            var stack = Device.Current.Stack;
            while (stack.Count > 0)
                stack[^1].Finish();
        }

        public Permission CheckSelfPermission(string permission) => Device.Current.Granted.Contains(permission) ? Permission.Granted : Permission.Denied;

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            // Only records the request for the device to show. No OnRequestPermissionsResult
            // follows here, whereas Android calls it once the user answers.
            Device.Current.Request = permissions;
            Device.Current.RequestCode = requestCode;
        }
    }
}

namespace Android.Support.V7.App
{
    using Android.App;

    public class AppCompatActivity : Activity
    {
        public ActionBar SupportActionBar { get; private set; }

        public void SetSupportActionBar(Toolbar toolbar)
        {
            toolbar.Title = Resources.GetString(Resources.Ref(GetType().GetCustomAttribute<ActivityAttribute>().Label));
            SupportActionBar = new ActionBar(toolbar);
        }
    }

    public class ActionBar
    {
        readonly Toolbar toolbar;

        internal ActionBar(Toolbar toolbar)
        {
            this.toolbar = toolbar;
        }

        internal bool HomeButtonEnabled { get; private set; }

        public void SetHomeButtonEnabled(bool enabled) => HomeButtonEnabled = enabled;

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => toolbar.Navigation = showHomeAsUp ? "Navigate up" : null;
    }

    public class ActionBarDrawerToggle : DrawerLayout.IDrawerListener
    {
        readonly DrawerLayout drawer;
        readonly Toolbar toolbar;
        readonly int open, close;

        public ActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            drawer = drawerLayout;
            this.toolbar = toolbar;
            open = openDrawerContentDescRes;
            close = closeDrawerContentDescRes;
        }

        public void SyncState() => toolbar.Navigation = toolbar.Context.Resources.GetString(drawer.IsDrawerOpen(GravityCompat.Start) ? close : open);

        public void OnDrawerOpened(View drawerView) => SyncState();

        public void OnDrawerClosed(View drawerView) => SyncState();
    }
}

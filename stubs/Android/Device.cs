// Stand-in for an Android device: it launches the app's MainLauncher activity, keeps the back stack,
// resolves the intents given to StartActivity, takes the user's actions and draws the screen as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Xamarin.Facebook.Ads;

namespace Android
{
    public class Device
    {
        public static Device Current { get; private set; }
        public readonly List<Activity> Stack = new List<Activity>();
        public readonly List<string> Shown = new List<string>();
        public readonly HashSet<string> Granted = new HashSet<string>();
        public string[] Request { get; internal set; }
        public int RequestCode { get; internal set; }
        public InterstitialAd Interstitial { get; internal set; }
        public Resources Resources { get; }
        readonly List<string> declared;
        int mark;

        public Device(Assembly app)
        {
            Current = this;
            Resources = new Resources(app);
            declared = XDocument.Load(Path.Combine(Resources.Folder, "Properties", "AndroidManifest.xml"))
                .Descendants("uses-permission").Select(e => Resources.Attr(e, "name")).ToList();
            Start(new Intent(Application.Context, app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)));
        }

        public Activity Top => Stack.LastOrDefault();

        public void Do(string line)
        {
            var words = line.Trim().Split(' ', 2);
            var arg = words.Length > 1 ? words[1] : null;
            switch (words[0])
            {
                case "tap": Tap(arg); break;
                case "row": Row(int.Parse(arg)); break;
                case "menu": Menu(arg); break;
                case "drawer": Drawer(arg); break;
                case "back": Back(); break;
                case "allow": Allow(); break;
                case "close": Close(); break;
                default: throw new ArgumentException("Unknown action: " + line);
            }
        }

        public void Tap(string id) => Act(() => Find<View>(v => v.Id == Resources.Ref("@id/" + id)).PerformClick());

        public void Row(int position) => Act(() => Find<RecyclerView>().Children[position].PerformClick());

        public void Menu(string title) => Act(() =>
        {
            var item = Top.OptionsMenu.Item(title);
            if (item != null)
                Top.OnOptionsItemSelected(item);
            else
            {
                var bar = Find<ActionMenuView>();
                bar.Pick(bar.Menu.Item(title) ?? throw new ArgumentException("No menu item " + title));
            }
        });

        public void Drawer(string title) => Act(() =>
        {
            Find<DrawerLayout>().OpenDrawer(GravityCompat.Start);
            var navigation = Find<NavigationView>();
            if (title != null)
                navigation.Listener.OnNavigationItemSelected(navigation.Menu.Item(title) ?? throw new ArgumentException("No drawer item " + title));
        });

        public void Back() => Act(() =>
        {
            if (Interstitial != null)
                Close();
            else
                Top.OnBackPressed();
        }, true);

        public void Allow() => Act(() =>
        {
            Granted.UnionWith((Request ?? throw new InvalidOperationException("No permission is asked")).Intersect(declared));
            Request = null;
        });

        public void Close() => Act(() =>
        {
            var ad = Interstitial ?? throw new InvalidOperationException("No interstitial ad is shown");
            Interstitial = null;
            ad.Listener.OnInterstitialDismissed(ad);
        }, true);

        void Act(Action action, bool overAd = false)
        {
            if (Top == null)
                throw new InvalidOperationException("The app is closed");
            if (Interstitial != null && !overAd)
                throw new InvalidOperationException("An interstitial ad covers the screen: close it");
            mark = Shown.Count;
            action();
        }

        T Find<T>(Func<T, bool> match = null) where T : View
        {
            return Top.Content.All().OfType<T>().FirstOrDefault(v => match == null || match(v))
                ?? throw new InvalidOperationException("No such view on the screen");
        }

        internal void Start(Intent intent)
        {
            if (intent.Component != null)
            {
                // ClearTop: the app's latest screen of that class and all above it are finished.
                var old = intent.Flags.HasFlag(ActivityFlags.ClearTop) ? Stack.FindLast(a => a.GetType() == intent.Component) : null;
                while (old != null && Stack.Contains(old))
                    Top.Finish();
                var activity = (Activity)Activator.CreateInstance(intent.Component);
                activity.Intent = intent;
                Stack.Add(activity);
                // Only OnCreate runs here; Android then also calls OnStart and OnResume, which
                // this device never does.
                activity.OnCreate(null);
                // The options menu is built once, right after OnCreate; Android builds it on its
                // own schedule and rebuilds it after InvalidateOptionsMenu.
                activity.OnCreateOptionsMenu(activity.OptionsMenu);
            }
            else if (intent.Action == Intent.ActionView && intent.Data?.Scheme is "http" or "https")
                Shown.Add("Browser: " + intent.Data);
            else if (intent.Action == Intent.ActionChooser)
                Shown.Add($"Chooser \"{intent.Extras[Intent.ExtraTitle]}\": {intent.Extras[Intent.ExtraIntent]}");
            else
                throw new ActivityNotFoundException("No Activity found to handle " + intent);
        }

        public string Screen() => Draw(Top);

        public string Draw(Activity activity)
        {
            var screen = new StringBuilder();
            if (activity == null)
                screen.AppendLine("(the app is closed)");
            else
            {
                screen.AppendLine("== " + activity.GetType().Name);
                Draw(activity.Content, screen, "");
            }
            if (Request != null)
                screen.AppendLine($"Permission request {RequestCode}: {string.Join(", ", Request)} (allow?)");
            if (Interstitial != null)
                screen.AppendLine("Interstitial ad (close it)");
            foreach (var shown in Shown.Skip(mark))
                screen.AppendLine(shown);
            return screen.ToString();
        }

        void Draw(View view, StringBuilder screen, string indent)
        {
            if (view is NavigationView && !((DrawerLayout)view.Parent).IsDrawerOpen(GravityCompat.Start))
                return;
            var text = view.Parent is RecyclerView list ? "Row " + list.Children.IndexOf(view) : view.Show;
            if (text != null)
            {
                screen.AppendLine(indent + text);
                indent += "  ";
            }
            if (view is ViewGroup group)
                foreach (var child in group.Children)
                    Draw(child, screen, indent);
        }
    }
}

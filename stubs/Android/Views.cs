// Stand-in for Android's views, menus, inflaters and resources (Android.Views, Android.Widget,
// Android.Content.Res): layouts and menus are read from the XML in the app's Resources folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Support.Design.Widget;

namespace Android.Content.Res
{
    public class Resources
    {
        internal readonly string Folder;
        readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        readonly Dictionary<int, string> names = new Dictionary<int, string>();

        internal Resources(Assembly app)
        {
            Folder = System.IO.Path.GetDirectoryName(app.Location);
            foreach (var kind in app.GetType(app.GetCustomAttribute<ResourceDesignerAttribute>().FullName).GetNestedTypes())
                foreach (var field in kind.GetFields())
                {
                    var name = kind.Name.ToLower() + "/" + field.Name;
                    ids[name] = (int)field.GetValue(null);
                    names[ids[name]] = name;
                }
        }

        internal static string Attr(XElement element, string name) => element.Attributes().FirstOrDefault(a => a.Name.LocalName == name)?.Value;

        internal int Ref(string reference) => reference != null && ids.TryGetValue(reference.TrimStart('@', '+'), out var id) ? id : 0;

        internal string Short(int id) => names.TryGetValue(id, out var name) ? name.Split('/')[1] : "nothing";

        internal string Path(int id, string extension) => System.IO.Path.Combine(Folder, "Resources", names[id] + extension);

        internal XElement Xml(int id) => XDocument.Load(Path(id, ".xml")).Root;

        XElement Value(int id) => Directory.GetFiles(System.IO.Path.Combine(Folder, "Resources", "values"))
            .SelectMany(f => XDocument.Load(f).Root.Elements())
            .First(e => names[id] == e.Name.LocalName + "/" + (string)e.Attribute("name"));

        public TypedArray ObtainTypedArray(int id) => new TypedArray(Value(id).Elements().Select(e => Ref(e.Value)).ToList());

        public string GetString(int id) => Value(id).Value;
    }

    public class TypedArray
    {
        List<int> items;

        internal TypedArray(List<int> items)
        {
            this.items = items;
        }

        public int GetResourceId(int index, int defValue) => index >= 0 && index < items.Count && items[index] != 0 ? items[index] : defValue;

        public int Length() => items.Count;

        // Hands the array back; any later call on it fails, as on a device.
        public void Recycle() => items = null;
    }
}

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        Start = 8388611
    }

    public interface IMenu
    {
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        string TitleFormatted { get; }
    }

    public class MenuBuilder : List<IMenuItem>, IMenu
    {
        internal IMenuItem Item(string title) => Find(i => i.TitleFormatted == title);

        public override string ToString() => string.Join(" | ", this.Select(i => i.TitleFormatted));
    }

    class MenuItem : IMenuItem
    {
        public int ItemId { get; set; }
        public string TitleFormatted { get; set; }
    }

    public class MenuInflater
    {
        readonly Context context;

        internal MenuInflater(Context context)
        {
            this.context = context;
        }

        public void Inflate(int menuRes, IMenu menu)
        {
            // Only each item's id and title are read; icons and other item attributes are ignored,
            // and nested items come out as one flat list.
            foreach (var item in context.Resources.Xml(menuRes).Descendants("item"))
                ((MenuBuilder)menu).Add(new MenuItem { ItemId = context.Resources.Ref(Resources.Attr(item, "id")), TitleFormatted = Resources.Attr(item, "title") });
        }
    }

    public class LayoutInflater
    {
        readonly Context context;

        LayoutInflater(Context context)
        {
            this.context = context;
        }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Build(context.Resources.Xml(resource));
            if (attachToRoot)
                root.AddView(view);
            return view;
        }

        View Build(XElement element)
        {
            // Views are built from element names alone. Of the XML attributes only id and, for
            // NavigationView, menu are read; Android's inflater applies the others too, such as
            // text or src.
            var view = (View)Activator.CreateInstance(typeof(View).Assembly.GetTypes().First(t => t.Name == element.Name.LocalName.Split('.').Last()));
            view.Context = context;
            view.Id = context.Resources.Ref(Resources.Attr(element, "id"));
            if (view is NavigationView navigation)
                new MenuInflater(context).Inflate(context.Resources.Ref(Resources.Attr(element, "menu")), navigation.Menu);
            foreach (var child in element.Elements())
                ((ViewGroup)view).AddView(Build(child));
            return view;
        }
    }

    public class View
    {
        public int Id { get; set; }
        public Context Context { get; internal set; }
        internal ViewGroup Parent;

        public event EventHandler Click;

        public void PerformClick() => Click?.Invoke(this, EventArgs.Empty);

        public View FindViewById(int id) => All().FirstOrDefault(v => v.Id == id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        internal virtual IEnumerable<View> All()
        {
            yield return this;
        }

        internal virtual string Show => Id == 0 ? null : GetType().Name + " " + Context.Resources.Short(Id);
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();

        public void AddView(View child)
        {
            Children.Add(child);
            child.Parent = this;
        }

        internal override IEnumerable<View> All() => base.All().Concat(Children.SelectMany(c => c.All()));
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class LinearLayout : ViewGroup
    {
    }

    public class TextView : View
    {
        public enum BufferType
        {
            Normal
        }

        public string Text { get; set; }

        public void SetText(string text, BufferType type) => Text = text;

        internal override string Show => base.Show + ": " + Text;
    }

    public class ImageView : View
    {
        int resource;

        public void SetImageResource(int resId) => resource = resId;

        internal override string Show => base.Show + ": " + Context.Resources.Short(resource);
    }

    public enum ToastLength
    {
        Long = 1
    }

    public class Toast
    {
        string text;

        /// <summary>
        /// The context and duration are ignored here; Show only adds the text to the device's list
        /// of shown messages.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };

        public void Show() => Device.Current.Shown.Add("Toast: " + text);
    }
}

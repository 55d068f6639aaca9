// Stand-in for the Android support libraries' widgets (Toolbar, CardView, RecyclerView, ActionMenuView,
// DrawerLayout, NavigationView) and for PhotoView.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.View
{
    public static class GravityCompat
    {
        public const int Start = 8388611;
    }
}

namespace Android.Support.V4.Widget
{
    public class DrawerLayout : ViewGroup
    {
        readonly HashSet<int> open = new HashSet<int>();
        readonly List<IDrawerListener> listeners = new List<IDrawerListener>();

        public interface IDrawerListener
        {
            void OnDrawerOpened(Views.View drawerView);
            void OnDrawerClosed(Views.View drawerView);
        }

        public void AddDrawerListener(IDrawerListener listener) => listeners.Add(listener);

        public bool IsDrawerOpen(int gravity) => open.Contains(gravity);

        public void OpenDrawer(int gravity)
        {
            // The drawer opens at once and listeners hear of it straight away, with the last child
            // as the drawer; Android animates the opening first.
            if (open.Add(gravity))
                listeners.ForEach(l => l.OnDrawerOpened(Children[^1]));
        }

        public void CloseDrawer(int gravity)
        {
            if (open.Remove(gravity))
                listeners.ForEach(l => l.OnDrawerClosed(Children[^1]));
        }

        internal override string Show => base.Show + (open.Count > 0 ? ": open" : ": closed");
    }
}

namespace Android.Support.Design.Widget
{
    public class NavigationView : ViewGroup
    {
        internal readonly MenuBuilder Menu = new MenuBuilder();
        internal IOnNavigationItemSelectedListener Listener;

        public interface IOnNavigationItemSelectedListener
        {
            bool OnNavigationItemSelected(IMenuItem menuItem);
        }

        public void SetNavigationItemSelectedListener(IOnNavigationItemSelectedListener listener) => Listener = listener;

        internal override string Show => base.Show + ": " + Menu;
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {
        internal string Title, Navigation;

        internal override string Show => $"{base.Show}: [{Navigation}] {Title} | {((Activity)Context).OptionsMenu}";
    }

    public class CardView : ViewGroup
    {
    }

    public class ActionMenuView : ViewGroup
    {
        public MenuBuilder Menu { get; } = new MenuBuilder();

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public class MenuItemClickEventArgs : EventArgs
        {
            public IMenuItem Item { get; internal set; }
        }

        internal void Pick(IMenuItem item) => MenuItemClick?.Invoke(this, new MenuItemClickEventArgs { Item = item });

        internal override string Show => base.Show + ": " + Menu;
    }

    public class RecyclerView : ViewGroup
    {
        Adapter adapter;
        LayoutManager layout;

        public abstract class Adapter
        {
            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual void OnDetachedFromRecyclerView(RecyclerView recyclerView)
            {
            }
        }

        public abstract class ViewHolder
        {
            protected ViewHolder(Views.View itemView)
            {
                ItemView = itemView;
            }

            public Views.View ItemView { get; }
        }

        public abstract class LayoutManager
        {
            internal int SpanCount;
        }

        public void SetAdapter(Adapter adapter)
        {
            this.adapter?.OnDetachedFromRecyclerView(this);
            this.adapter = adapter;
            LayOut();
        }

        public void SetLayoutManager(LayoutManager layout)
        {
            this.layout = layout;
            LayOut();
        }

        void LayOut()
        {
            Children.Clear();
            // Every item gets its own view holder, bound once, with view type 0; a real
            // RecyclerView binds only visible rows and reuses holders.
            for (int position = 0; adapter != null && layout != null && position < adapter.ItemCount; position++)
            {
                var holder = adapter.OnCreateViewHolder(this, 0);
                adapter.OnBindViewHolder(holder, position);
                AddView(holder.ItemView);
            }
        }

        internal override string Show => $"{base.Show}: {Children.Count} items, {layout?.SpanCount} columns";
    }

    public class GridLayoutManager : RecyclerView.LayoutManager
    {
        public GridLayoutManager(Context context, int spanCount)
        {
            SpanCount = spanCount;
        }
    }
}

namespace ImageViews.Photo
{
    public class PhotoView : ImageView
    {
    }
}

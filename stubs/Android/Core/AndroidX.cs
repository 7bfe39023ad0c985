// Stand-in for the AndroidX and Material widgets around the basic views: AppCompatActivity with its support
// action bar (a Toolbar showing the activity's title), SwitchCompat, CardView, DrawerLayout (its drawer shown
// only while open), NavigationView (its menu from app:menu, header views, item selection) and TabLayout (one
// tab per page of its ViewPager, selecting a tab turns the pager).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace AndroidX.AppCompat.App
{
    public partial class AppCompatActivity : FragmentActivity
    {
        public ActionBar SupportActionBar { get; private set; }

        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
            SupportActionBar = toolbar == null ? null : new ActionBar(toolbar);
            OnTitleChanged();
        }

        internal override void OnTitleChanged()
        {
            if (SupportActionBar != null)
                SupportActionBar.Toolbar.Title = Title;
        }
    }

    public partial class ActionBar : Java.Lang.Object
    {
        internal ActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
            Toolbar = toolbar;
        }

        internal AndroidX.AppCompat.Widget.Toolbar Toolbar { get; }

        internal bool HomeAsUp;
        internal bool HomeEnabled;
        internal int HomeIndicator;

        /// <summary>
        /// Here these setters only record values and draw nothing; in AndroidX they show the up
        /// arrow, enable the home button and change its icon.
        /// </summary>
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => HomeAsUp = showHomeAsUp;

        public void SetHomeButtonEnabled(bool enabled) => HomeEnabled = enabled;

        public void SetHomeAsUpIndicator(int resId) => HomeIndicator = resId;
    }
}

namespace AndroidX.AppCompat.Widget
{
    public partial class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context)
        {
        }

        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        internal string Title;
        internal int NavigationIcon;

        /// <summary>
        /// Only the resource id is kept; nothing is drawn, unlike the AndroidX Toolbar.
        /// </summary>
        public void SetNavigationIcon(int resId) => NavigationIcon = resId;
    }

    public partial class SwitchCompat : CompoundButton
    {
        public SwitchCompat(Context context) : base(context)
        {
        }

        public SwitchCompat(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}

namespace AndroidX.CardView.Widget
{
    public partial class CardView : FrameLayout
    {
        public CardView(Context context) : base(context)
        {
        }

        public CardView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}

namespace AndroidX.DrawerLayout.Widget
{
    public partial class DrawerLayout : ViewGroup
    {
        public DrawerLayout(Context context) : base(context)
        {
        }

        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        internal bool Open;

        /// <summary>
        /// The gravity is ignored and every drawer opens; AndroidX opens only the drawer at that
        /// edge and throws when there is none.
        /// </summary>
        public void OpenDrawer(int gravity) => Open = true;

        public void CloseDrawers() => Open = false;

        // A drawer is a child laid out at an edge (or the navigation view).
        internal static bool IsDrawer(View child) =>
            child is Google.Android.Material.Navigation.NavigationView || (child.LayoutAttributes.TryGetValue("android:layout_gravity", out var g) && new[] { "start", "left", "end", "right" }.Contains(g));

        internal override IEnumerable<View> ShownChildren => Children.Where(c => Open || !IsDrawer(c));
    }
}

namespace Google.Android.Material.Navigation
{
    public partial class NavigationView : FrameLayout
    {
        private readonly OptionMenu menu = new OptionMenu();

        public NavigationView(Context context) : base(context)
        {
        }

        public NavigationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var res = attrs?.GetAttributeValue(AttributeSet.AppNs, "menu");
            if (res != null)
                new MenuInflater(context).Inflate(Resources.Reference(res), menu);
            res = attrs?.GetAttributeValue(AttributeSet.AppNs, "headerLayout");
            if (res != null)
                AddHeaderView(LayoutInflater.From(context).Inflate(Resources.Reference(res), null));
        }

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        public IMenu Menu => menu;

        internal IReadOnlyList<OptionMenuItem> Items => menu.Items;

        public void AddHeaderView(View view) => AddView(view);

        internal void Select(IMenuItem item) => NavigationItemSelected?.Invoke(this, new NavigationItemSelectedEventArgs(true, item));

        public partial class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem menuItem)
            {
                Handled = handled;
                MenuItem = menuItem;
            }

            public bool Handled { get; set; }

            public IMenuItem MenuItem { get; }
        }
    }
}

namespace Google.Android.Material.Tabs
{
    public partial class TabLayout : FrameLayout
    {
        public TabLayout(Context context) : base(context)
        {
        }

        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        internal AndroidX.ViewPager.Widget.ViewPager Pager { get; private set; }

        /// <summary>
        /// AndroidX also adds listeners so that swiping the pager selects a tab; this stub only
        /// keeps the pager and reads the tabs from its adapter each time.
        /// </summary>
        public void SetupWithViewPager(AndroidX.ViewPager.Widget.ViewPager viewPager) => Pager = viewPager;

        // The tab titles: the pages' titles of the pager's adapter.
        internal IEnumerable<string> Tabs => Pager?.Adapter == null ? Enumerable.Empty<string>() : Enumerable.Range(0, Pager.Adapter.Count).Select(Pager.Adapter.GetPageTitle);
    }
}

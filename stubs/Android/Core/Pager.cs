// Stand-in for AndroidX ViewPager: PagerAdapter and ViewPager, which on its layout pass asks the adapter for the
// current page and its neighbours within the offscreen limit, shows only the current page, and reports a
// change of page to its listeners and its PageSelected event.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;

namespace AndroidX.ViewPager.Widget
{
    public abstract partial class PagerAdapter : Java.Lang.Object
    {
        internal event Action Changed;

        public abstract int Count { get; }

        public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);

        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new NotSupportedException("Required method instantiateItem was not overridden");

        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => throw new NotSupportedException("Required method destroyItem was not overridden");

        public virtual void FinishUpdate(ViewGroup container)
        {
        }

        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;

        public string GetPageTitle(int position) => GetPageTitleFormatted(position)?.ToString();

        public virtual void NotifyDataSetChanged() => Changed?.Invoke();
    }

    public partial class ViewPager : ViewGroup
    {
        private readonly Dictionary<int, Java.Lang.Object> pages = new Dictionary<int, Java.Lang.Object>();
        private readonly List<IOnPageChangeListener> listeners = new List<IOnPageChangeListener>();
        private PagerAdapter adapter;
        private int current;

        public ViewPager(Context context) : base(context)
        {
        }

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        /// <summary>
        /// Values below 1 are kept as given here, unlike AndroidX, which raises them to 1.
        /// </summary>
        public int OffscreenPageLimit { get; set; } = 1;

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null)
                {
                    adapter.Changed -= ScheduleLayout;
                    foreach (var p in pages)
                        adapter.DestroyItem(this, p.Key, p.Value);
                    adapter.FinishUpdate(this);
                    pages.Clear();
                }
                adapter = value;
                current = 0;
                if (adapter != null)
                    adapter.Changed += ScheduleLayout;
                ScheduleLayout();
            }
        }

        public int CurrentItem
        {
            get => current;
            set
            {
                int page = adapter == null ? 0 : Math.Max(0, Math.Min(value, adapter.Count - 1));
                if (page == current)
                    return;
                current = page;
                ScheduleLayout();
                // Only OnPageSelected is called here, and OnPageScrolled and
                // OnPageScrollStateChanged never fire. In AndroidX, moving to another page after
                // the first layout scrolls smoothly and reports that scroll to the listeners.
                foreach (var l in listeners.ToList())
                    l.OnPageSelected(page);
                PageSelected?.Invoke(this, new PageSelectedEventArgs(page));
            }
        }

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => listeners.Add(listener);

        internal override IEnumerable<View> ShownChildren =>
            adapter != null && pages.TryGetValue(current, out var page) ? Children.Where(c => adapter.IsViewFromObject(c, page)) : Enumerable.Empty<View>();

        internal override void OnLayoutPass()
        {
            if (adapter == null)
                return;
            int count = adapter.Count;
            foreach (var p in pages.Where(p => p.Key >= count || Math.Abs(p.Key - current) > OffscreenPageLimit).ToList())
            {
                adapter.DestroyItem(this, p.Key, p.Value);
                pages.Remove(p.Key);
            }
            for (int i = Math.Max(0, current - OffscreenPageLimit); i < count && i <= current + OffscreenPageLimit; i++)
                if (!pages.ContainsKey(i))
                    pages[i] = adapter.InstantiateItem(this, i);
            adapter.FinishUpdate(this);
        }

        public partial interface IOnPageChangeListener
        {
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);

            void OnPageScrollStateChanged(int state);

            void OnPageSelected(int position);
        }

        public partial class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }
    }
}

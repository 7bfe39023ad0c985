// Stand-in for Android's adapter views: BaseAdapter (and the adapter interfaces), AdapterView with its
// ItemClick / ItemSelected events, ListView and GridView (a layout pass makes one row view per item through
// the adapter, reusing the old row views), and Spinner (shows its selected item; a change of selection
// raises ItemSelected on the next layout pass, the first item being selected when the adapter is set).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public partial interface IAdapter
    {
        /// <summary>
        /// This stub's IAdapter has only four members; Android's also declares HasStableIds,
        /// IsEmpty, ViewTypeCount, GetItemViewType and observer registration.
        /// </summary>
        int Count { get; }

        Java.Lang.Object GetItem(int position);

        long GetItemId(int position);

        View GetView(int position, View convertView, ViewGroup parent);
    }

    public partial interface IListAdapter : IAdapter
    {
    }

    public partial interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    public abstract partial class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        protected BaseAdapter()
        {
        }

        protected BaseAdapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        internal event Action Changed;

        public abstract int Count { get; }

        public virtual bool HasStableIds => false;

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);

        public virtual void NotifyDataSetChanged() => Changed?.Invoke();
    }

    public abstract partial class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;
        private IAdapter adapter;

        protected AdapterView(Context context) : base(context)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        internal IAdapter RawAdapter
        {
            get => adapter;
            set
            {
                if (adapter is BaseAdapter old)
                    old.Changed -= OnDataChanged;
                adapter = value;
                if (adapter is BaseAdapter now)
                    now.Changed += OnDataChanged;
                OnDataChanged();
            }
        }

        internal virtual void OnDataChanged() => ScheduleLayout();

        /// <summary>
        /// Android also plays a click sound and sends an accessibility event here; this stub only
        /// raises ItemClick, and returns false when nothing is attached.
        /// </summary>
        public bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null)
                return false;
            ItemClick(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        internal void OnItemSelected(View view, int position) => ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, view, position, adapter.GetItemId(position)));

        // One row view per item, the old rows handed back for reuse.
        internal override void OnLayoutPass()
        {
            var old = Children.ToList();
            RemoveAllViews();
            for (int i = 0; adapter != null && i < adapter.Count; i++)
                AddView(adapter.GetView(i, i < old.Count ? old[i] : null, this));
        }

        public partial class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }

            public View View { get; }

            public int Position { get; }

            public long Id { get; }
        }

        public partial class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }

            public View View { get; }

            public int Position { get; }

            public long Id { get; }
        }
    }

    public partial class ListView : AdapterView
    {
        public ListView(Context context) : base(context)
        {
        }

        public ListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public IListAdapter Adapter
        {
            get => (IListAdapter)RawAdapter;
            set => RawAdapter = value;
        }
    }

    public partial class GridView : AdapterView
    {
        public GridView(Context context) : base(context)
        {
        }

        public GridView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public IListAdapter Adapter
        {
            get => (IListAdapter)RawAdapter;
            set => RawAdapter = value;
        }
    }

    public partial class Spinner : AdapterView
    {
        private int selected = InvalidPosition;
        private int notified = InvalidPosition;

        public Spinner(Context context) : base(context)
        {
        }

        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ISpinnerAdapter Adapter
        {
            get => (ISpinnerAdapter)RawAdapter;
            set
            {
                selected = notified = InvalidPosition;
                RawAdapter = value;
            }
        }

        public int SelectedItemPosition => selected;

        public void SetSelection(int position)
        {
            selected = position;
            ScheduleLayout();
        }

        internal override void OnDataChanged()
        {
            int count = RawAdapter?.Count ?? 0;
            selected = count == 0 ? InvalidPosition : Math.Min(Math.Max(selected, 0), count - 1);
            ScheduleLayout();
        }

        // Shows the selected item and reports a new selection.
        internal override void OnLayoutPass()
        {
            var old = ChildCount > 0 ? GetChildAt(0) : null;
            RemoveAllViews();
            if (selected >= 0 && selected < (RawAdapter?.Count ?? 0))
                AddView(RawAdapter.GetView(selected, old, this));
            if (selected != notified && selected >= 0)
            {
                notified = selected;
                OnItemSelected(GetChildAt(0), selected);
            }
        }
    }
}

// Stand-in for AndroidX RecyclerView: the adapter (with its change notifications), view holders and layout
// managers. With an adapter and a layout manager, each layout pass (after a change) binds one holder per item,
// reusing the old holders of the same view type, and shows their item views in order.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public partial class RecyclerView : ViewGroup
    {
        private readonly List<ViewHolder> holders = new List<ViewHolder>();
        private Adapter adapter;
        private LayoutManager layout;

        public RecyclerView(Context context) : base(context)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var manager = attrs?.GetAttributeValue(AttributeSet.AppNs, "layoutManager");
            if (manager != null)
                SetLayoutManager(manager.EndsWith("GridLayoutManager") ? new GridLayoutManager(context, int.Parse(attrs.GetAttributeValue(AttributeSet.AppNs, "spanCount") ?? "1")) : new LinearLayoutManager(context));
        }

        public bool HasFixedSize { get; set; }

        public Adapter GetAdapter() => adapter;

        public virtual void SetAdapter(Adapter value)
        {
            adapter?.Views.Remove(this);
            adapter = value;
            adapter?.Views.Add(this);
            ScheduleLayout();
        }

        public LayoutManager GetLayoutManager() => layout;

        public virtual void SetLayoutManager(LayoutManager value)
        {
            layout = value;
            ScheduleLayout();
        }

        public ViewHolder FindViewHolderForAdapterPosition(int position) => holders.FirstOrDefault(h => h.AdapterPosition == position);

        internal override void OnLayoutPass()
        {
            var old = holders.ToList();
            holders.Clear();
            RemoveAllViews();
            // Every item is bound and added here, not only those that fit on screen as in
            // RecyclerView. A holder is reused only if it held an item of the same view type in
            // the previous pass.
            for (int i = 0; adapter != null && layout != null && i < adapter.ItemCount; i++)
            {
                int type = adapter.GetItemViewType(i);
                var holder = old.FirstOrDefault(h => h.ItemViewType == type);
                if (holder != null)
                    old.Remove(holder);
                else
                {
                    holder = adapter.OnCreateViewHolder(this, type);
                    holder.ItemViewType = type;
                }
                holder.AdapterPosition = i;
                adapter.OnBindViewHolder(holder, i);
                holders.Add(holder);
                AddView(holder.ItemView);
                adapter.OnViewAttachedToWindow(holder);
            }
            foreach (var holder in old)
            {
                holder.AdapterPosition = -1;
                adapter?.OnViewDetachedFromWindow(holder);
                adapter?.OnViewRecycled(holder);
            }
        }

        public abstract partial class Adapter : Java.Lang.Object
        {
            internal readonly List<RecyclerView> Views = new List<RecyclerView>();

            protected Adapter()
            {
            }

            protected Adapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
            {
            }

            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual int GetItemViewType(int position) => 0;

            public virtual void OnViewAttachedToWindow(Java.Lang.Object holder)
            {
            }

            public virtual void OnViewDetachedFromWindow(Java.Lang.Object holder)
            {
            }

            public virtual void OnViewRecycled(Java.Lang.Object holder)
            {
            }

            public void NotifyDataSetChanged() => Changed();

            /// <summary>
            /// Positions and counts are ignored here: each notification rebinds the whole list on
            /// the next layout pass, where RecyclerView updates only the named items.
            /// </summary>
            public void NotifyItemRangeInserted(int positionStart, int itemCount) => Changed();

            public void NotifyItemRangeChanged(int positionStart, int itemCount) => Changed();

            public void NotifyItemRangeRemoved(int positionStart, int itemCount) => Changed();

            public void NotifyItemMoved(int fromPosition, int toPosition) => Changed();

            private void Changed()
            {
                foreach (var view in Views)
                    view.ScheduleLayout();
            }
        }

        public abstract partial class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView ?? throw new ArgumentNullException(nameof(itemView));
            }

            public View ItemView { get; }

            public int AdapterPosition { get; internal set; } = -1;

            public int ItemViewType { get; internal set; }
        }

        public abstract partial class LayoutManager : Java.Lang.Object
        {
        }
    }

    public partial class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public LinearLayoutManager(Context context)
        {
        }
    }

    public partial class GridLayoutManager : LinearLayoutManager
    {
        /// <summary>
        /// The span count is dropped here; Android's GridLayoutManager lays items out in that many
        /// spans.
        /// </summary>
        public GridLayoutManager(Context context, int spanCount) : base(context)
        {
        }
    }
}

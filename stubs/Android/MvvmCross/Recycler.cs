// Stand-in for MvvmCross's RecyclerView support: the bindable recycler view (item template from
// local:MvxItemTemplate, a linear layout unless the layout names one, ItemsSource, ItemClick / ItemLongClick), its adapter (items followed through
// INotifyCollectionChanged, each row inflated from its template and bound to the item, clicks run the
// command with the item), view holders and template selectors.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.Attributes;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Extensions;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.WeakSubscription;

namespace MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates
{
    public partial interface IMvxTemplateSelector
    {
        int GetItemViewType(object forItemObject);
        int GetItemLayoutId(int fromViewType);
    }

    public partial class MvxDefaultTemplateSelector : IMvxTemplateSelector
    {
        public MvxDefaultTemplateSelector(int itemTemplateId)
        {
            ItemTemplateId = itemTemplateId;
        }

        public int ItemTemplateId { get; set; }

        public int GetItemViewType(object forItemObject) => 0;

        public int GetItemLayoutId(int fromViewType) => ItemTemplateId;
    }
}

namespace MvvmCross.Droid.Support.V7.RecyclerView
{
    public partial interface IMvxRecyclerAdapter
    {
        IEnumerable ItemsSource { get; set; }
        IMvxTemplateSelector ItemTemplateSelector { get; set; }
        ICommand ItemClick { get; set; }
        ICommand ItemLongClick { get; set; }
        bool ReloadOnAllItemsSourceSets { get; set; }
        object GetItem(int position);
    }

    public partial interface IMvxRecyclerViewHolder
    {
        object DataContext { get; set; }
        void OnAttachedToWindow();
        void OnDetachedFromWindow();
        void OnViewRecycled();
    }

    public partial class MvxRecyclerViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder, IMvxRecyclerViewHolder, IMvxBindingContextOwner
    {
        public MvxRecyclerViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView)
        {
            BindingContext = context;
            itemView.Click += (s, e) => Click?.Invoke(this, e);
            itemView.LongClick += (s, e) => LongClick?.Invoke(this, e);
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public event EventHandler Click;

        public event EventHandler LongClick;

        /// <summary>
        /// Attach and detach do nothing in this stub, so a row keeps its item bound while it is off
        /// the window. MvvmCross's holder clears its DataContext on detach and restores the cached
        /// one on attach.
        /// </summary>
        public virtual void OnAttachedToWindow()
        {
        }

        public virtual void OnDetachedFromWindow()
        {
        }

        public virtual void OnViewRecycled() => DataContext = null;
    }

    public partial class MvxRecyclerAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter, IMvxRecyclerAdapter
    {
        private IEnumerable _itemsSource;
        private IDisposable _subscription;
        private IMvxTemplateSelector _itemTemplateSelector;

        public MvxRecyclerAdapter() : this(MvxAndroidBindingContextHelpers.Current())
        {
        }

        public MvxRecyclerAdapter(IMvxAndroidBindingContext bindingContext)
        {
            BindingContext = bindingContext;
        }

        public MvxRecyclerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected IMvxAndroidBindingContext BindingContext { get; }

        public bool ReloadOnAllItemsSourceSets { get; set; }

        public ICommand ItemClick { get; set; }

        public ICommand ItemLongClick { get; set; }

        [MvxSetToNullAfterBinding]
        public virtual IEnumerable ItemsSource
        {
            get => _itemsSource;
            set => SetItemsSource(value);
        }

        public virtual IMvxTemplateSelector ItemTemplateSelector
        {
            get => _itemTemplateSelector;
            set
            {
                if (_itemTemplateSelector == value)
                    return;
                _itemTemplateSelector = value;
                if (_itemsSource != null)
                    NotifyDataSetChanged();
            }
        }

        public override int ItemCount => _itemsSource?.Count() ?? 0;

        public virtual object GetItem(int position) => _itemsSource.ElementAt(position);

        public override int GetItemViewType(int position) => ItemTemplateSelector.GetItemViewType(GetItem(position));

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var context = new MvxAndroidBindingContext(parent.Context, BindingContext?.LayoutInflaterHolder);
            var holder = new MvxRecyclerViewHolder(InflateViewForHolder(parent, viewType, context), context);
            holder.Click += (s, e) => ExecuteCommandOnItem(ItemClick, holder.DataContext);
            holder.LongClick += (s, e) => ExecuteCommandOnItem(ItemLongClick, holder.DataContext);
            return holder;
        }

        protected virtual View InflateViewForHolder(ViewGroup parent, int viewType, IMvxAndroidBindingContext bindingContext) =>
            bindingContext.BindingInflate(ItemTemplateSelector.GetItemLayoutId(viewType), parent, false);

        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position) =>
            ((IMvxRecyclerViewHolder)holder).DataContext = GetItem(position);

        protected virtual void ExecuteCommandOnItem(ICommand command, object itemDataContext)
        {
            if (command != null && itemDataContext != null && command.CanExecute(itemDataContext))
                command.Execute(itemDataContext);
        }

        protected virtual void SetItemsSource(IEnumerable value)
        {
            if (ReferenceEquals(_itemsSource, value) && !ReloadOnAllItemsSourceSets)
                return;
            _subscription?.Dispose();
            _itemsSource = value;
            _subscription = (value as INotifyCollectionChanged)?.WeakSubscribe(OnItemsSourceCollectionChanged);
            NotifyDataSetChanged();
        }

        protected virtual void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => NotifyDataSetChanged(e);

        /// <summary>
        /// Any collection change redraws the whole list in this stub. MvvmCross's adapter instead
        /// maps the change action to a ranged notification for items inserted, removed, moved or
        /// changed, and reloads everything only on Reset.
        /// </summary>
        public virtual void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e) => NotifyDataSetChanged();
    }

    public partial class MvxRecyclerView : AndroidX.RecyclerView.Widget.RecyclerView
    {
        public MvxRecyclerView(Context context, IAttributeSet attrs) : this(context, attrs, new MvxRecyclerAdapter(MvxAndroidBindingContextHelpers.Current()))
        {
        }

        public MvxRecyclerView(Context context, IAttributeSet attrs, IMvxRecyclerAdapter adapter) : base(context, attrs)
        {
            adapter.ItemTemplateSelector = new MvxDefaultTemplateSelector(MvxAdapter.TemplateId(attrs, "MvxItemTemplate"));
            Adapter = adapter;
            if (GetLayoutManager() == null)
                SetLayoutManager(new LinearLayoutManager(context));
        }

        // A new adapter takes over the old one's template selector, items and commands where it has none.
        public new IMvxRecyclerAdapter Adapter
        {
            get => GetAdapter() as IMvxRecyclerAdapter;
            set
            {
                var old = Adapter;
                if (old != null && value != null)
                {
                    value.ItemTemplateSelector = value.ItemTemplateSelector ?? old.ItemTemplateSelector;
                    value.ItemClick = value.ItemClick ?? old.ItemClick;
                    value.ItemLongClick = value.ItemLongClick ?? old.ItemLongClick;
                    value.ItemsSource = value.ItemsSource ?? old.ItemsSource;
                }
                SetAdapter((AndroidX.RecyclerView.Widget.RecyclerView.Adapter)value);
            }
        }

        [MvxSetToNullAfterBinding]
        public IEnumerable ItemsSource
        {
            get => Adapter?.ItemsSource;
            set => Adapter.ItemsSource = value;
        }

        public ICommand ItemClick
        {
            get => Adapter?.ItemClick;
            set => Adapter.ItemClick = value;
        }

        public ICommand ItemLongClick
        {
            get => Adapter?.ItemLongClick;
            set => Adapter.ItemLongClick = value;
        }
    }
}

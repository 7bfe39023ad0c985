/*
 * Adapts a bound collection to a RecyclerView whose rows are inflated from templates that
 * ItemTemplateSelector chooses per item. Each row gets its own MvvmCross binding context with the
 * row's item as DataContext. SetItemsSource keeps the collection in this class's own field,
 * subscribes weakly to its change events and maps each change to the matching RecyclerView
 * notification. While binding, a row holding an IntermittentSingleDay is painted grey when its
 * Index equals selectedItem and white otherwise. InBoundItem rows whose WebIntakeReviewId is in
 * the list given to SetListOfChange are passed to ChangeAnimation.
 */
using System;
using System.Collections.Generic;
using MvvmCross;
using MvvmCross.Binding.Attributes;
using MvvmCross.Binding.Extensions;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Android.Runtime;
using Android.Views;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Logging;
using MvvmCross.WeakSubscription;
using System.Windows.Input;
using System.Collections.Specialized;

using MvvmCross.Exceptions;
using Peldevia.myleave.Droid.Adapters;
using Peldevia.myleave.SharedLib.Models;
using Android.Content.Res;
using Android.Graphics;

namespace Peldevia.myleave.Droid.Adapters
{
  
    public class IntermittentDatesListAdapter : MvvmCross.Droid.Support.V7.RecyclerView.MvxRecyclerAdapter
    {
        IList<int> _changeItems = null;
        protected IMvxLog Log;
        private readonly IMvxAndroidBindingContext _bindingContext;
        private ICommand _itemClick;
        private ICommand _itemLongClick;
        private System.Collections.IEnumerable _itemsSource;
        private IDisposable _subscription;
        private IMvxTemplateSelector _itemTemplateSelector;

        protected IMvxAndroidBindingContext BindingContext => _bindingContext;

        public IntermittentDatesListAdapter()
            : this(MvxAndroidBindingContextHelpers.Current())
        {
            CreateDebugLog();
        }
        /// <summary>
        /// -1 matches no row unless some item's Index is itself -1, so at first nothing is
        /// highlighted.
        /// </summary>
        public int selectedItem = -1;
        public IntermittentDatesListAdapter(IMvxAndroidBindingContext bindingContext)
        {
            _bindingContext = bindingContext;
            CreateDebugLog();
        }
       

        public IntermittentDatesListAdapter(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            CreateDebugLog();
        }



        private void CreateDebugLog()
        {
            // The log provider is resolved from the MvvmCross IoC container, so an IMvxLogProvider
            // must be registered before any adapter is constructed; entries are logged under the
            // MvxRecyclerAdapterExtended category.
            var logProvider = Mvx.IoCProvider.Resolve<IMvxLogProvider>();
            Log = logProvider.GetLogFor<MvxRecyclerAdapterExtended>();
        }


        /// <summary>
        /// Only stores the index. Rows already on screen keep their colour until they are bound
        /// again, for example after NotifyDataSetChanged.
        /// </summary>
        public void SetSelectedItem(int index)
        {
            selectedItem = index;
        }
        public void SetListOfChange(IList<int> ListofChange)
        {
            _changeItems = ListofChange;
        }



        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Each holder gets a fresh binding context built from the parent's context, so the
            // bindings in one row never share a DataContext with another row.
            var bindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);
            var vh = new MvxRecyclerViewHolder(InflateViewForHolder(parent, viewType, bindingContext), bindingContext);
            // The handlers read vh.DataContext and the command at the moment of the click, so a
            // recycled holder acts on whichever item it was last bound to.
            vh.Click += (sender, args) => ExecuteCommandOnItem(ItemClick, vh.DataContext);
            vh.LongClick += (sender, args) => ExecuteCommandOnItem(ItemLongClick, vh.DataContext);
            return vh;
        }


        protected override void ExecuteCommandOnItem(ICommand command, object itemDataContext)
        {
            base.ExecuteCommandOnItem(command, itemDataContext);
        }

        /// <summary>
        /// This method and InflateViewForHolder must agree. Here the selector turns the item into a
        /// view type, and when a holder is created the same selector turns that type back into a
        /// layout id.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            var item = GetItem(position);
            return ItemTemplateSelector.GetItemViewType(item);
        }

        protected override View InflateViewForHolder(ViewGroup parent, int viewType, IMvxAndroidBindingContext bindingContext)
        {
            var itemTemplateId = ItemTemplateSelector.GetItemLayoutId(viewType);
            // attachToRoot is false because the RecyclerView adds the row to its parent itself.
            return bindingContext.BindingInflate(itemTemplateId, parent, attachToRoot: false);
        }
        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            var item = GetItem(position);
            ((IMvxRecyclerViewHolder)holder).DataContext = item;

            var itemView = holder.ItemView;

            if (item is InBoundItem)
            {
                var inboundItem = (InBoundItem)item;
                if (_changeItems != null && _changeItems.Contains(inboundItem.WebIntakeReviewId.Value))
                    ChangeAnimation(itemView);
            }

            if (item is IntermittentSingleDay)
            {
                var data = (IntermittentSingleDay)item;
                // Example: with selectedItem 3, the row whose Index is 3 turns #D8D8D8 and every
                // other IntermittentSingleDay row is set to white, which also clears grey left on
                // a recycled view.
                if (data.Index == selectedItem)
                {
                    HighLightSelectedRow(itemView, Color.ParseColor("#D8D8D8"));
                }
                else
                {
                    HighLightSelectedRow(itemView, Color.ParseColor("#FFFFFF"));
                }
            }





           
        }

        public void HighLightSelectedRow(View view, Color c)
        {
            view.SetBackgroundColor(c);
        }





        public void ChangeAnimation(View view)
        {
        }

        /// <summary>
        /// A null source gives zero rows.
        /// </summary>
        public override int ItemCount => _itemsSource?.Count() ?? 0;

        public override object GetItem(int position)
        {
            return _itemsSource.ElementAt(position);
        }

        public int ItemTemplateId { get; set; }


        protected override void SetItemsSource(System.Collections.IEnumerable value)
        {
            // Assigning the same collection again is ignored unless ReloadOnAllItemsSourceSets is
            // true; in that case the subscription is rebuilt and the whole list is redrawn.
            if (_itemsSource == value && !ReloadOnAllItemsSourceSets)
                return;

            // The old subscription is dropped first so that changes to a previous collection no
            // longer reach this adapter.
            _subscription?.Dispose();
            _subscription = null;

            _itemsSource = value;
            if (_itemsSource != null && !(_itemsSource is System.Collections.IList))
            {
                Log.Warn("Binding to IEnumerable rather than IList - this can be inefficient, especially for large lists");
            }

            var newObservable = _itemsSource as INotifyCollectionChanged;
            if (newObservable != null)
            {
                // WeakSubscribe gives the collection only a weak link to this handler, so a
                // long-lived collection does not keep the adapter alive.
                _subscription = newObservable.WeakSubscribe(OnItemsSourceCollectionChanged);
            }

            // Every accepted source, including null, ends with a full redraw.
            NotifyDataSetChanged();
        }

        protected override void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyDataSetChanged(e);
        }

        public override void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e)
        {
            try
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        // new items are placed in (NewStartingIndex, NewStartingIndex + new items count)
                        NotifyItemRangeInserted(e.NewStartingIndex, e.NewItems.Count);
                        break;
                    case NotifyCollectionChangedAction.Move:
                        // Moves are reported one item at a time: moving two items from index 0 to
                        // index 5 notifies 0→5 and then 1→6.
                        for (int i = 0; i < e.NewItems.Count; i++)
                        {
                            NotifyItemMoved(e.OldStartingIndex + i, e.NewStartingIndex + i);
                        }
                        break;
                    case NotifyCollectionChangedAction.Replace:
                        // Replaced items are updated in the range (NewStartingIndex, NewStartingIndex + Items Replaced count)
                        NotifyItemRangeChanged(e.NewStartingIndex, e.NewItems.Count);
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        // Removed items are indicated with OldStartingIndex, and the count of items (1)
                        NotifyItemRangeRemoved(e.OldStartingIndex, e.OldItems.Count);
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        NotifyDataSetChanged();
                        break;
                }
            }
            catch (Exception exception)
            {
                // An exception from any notification, such as a range that no longer fits the
                // adapter's count, is logged as a warning and not rethrown.
                Log.Warn(
                    "Exception masked during Adapter RealNotifyDataSetChanged {0}. Are you trying to update your collection from a background task? See http://goo.gl/0nW0L6",
                    exception.ToLongString());
            }
        }

        public void ClearAllBindings()
        {

        }
    }

}

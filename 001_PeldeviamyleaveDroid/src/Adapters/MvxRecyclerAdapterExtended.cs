/*
 * Implements IMvxRecyclerAdapter directly on the AndroidX RecyclerView.Adapter, so rows are
 * created from MvvmCross templates and bound to their items. ItemsSource passes the collection to
 * SetItemsSource, which keeps it, listens weakly for collection changes and turns each change into
 * a RecyclerView range notification; ItemCount and GetItem read that same collection.
 * OnCreateViewHolder gives each holder its own binding context and click handlers, and
 * OnBindViewHolder sets the holder's DataContext and applies row highlighting. The attach, detach
 * and recycle callbacks are forwarded to the holder so its bindings follow the view's life.
 * ItemTemplateSelector must be set before rows are requested.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Views;
using MvvmCross;
using MvvmCross.Binding.Attributes;
using MvvmCross.Binding.Extensions;

using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using MvvmCross.Exceptions;
using MvvmCross.Logging;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.WeakSubscription;
using Peldevia.myleave.Droid.Fragments;
using Peldevia.myleave.SharedLib.Models;

namespace Peldevia.myleave.Droid.Adapters
{
    public class MvxRecyclerAdapterExtended : AndroidX.RecyclerView.Widget.RecyclerView.Adapter, IMvxRecyclerAdapter
    {
        IList<int> _changeItems = null;
        protected IMvxLog Log;
        private readonly IMvxAndroidBindingContext _bindingContext;
        private ICommand _itemClick;
        private ICommand _itemLongClick;
        private IEnumerable _itemsSource;
        private IDisposable _subscription;
        private IMvxTemplateSelector _itemTemplateSelector;

        public MvxRecyclerAdapterExtended()
            : this(MvxAndroidBindingContextHelpers.Current())
        {
            CreateDebugLog();
        }
        /// <summary>
        /// Compared with IntermittentSingleDay.Index during binding; -1 highlights no row unless an
        /// item's Index is -1.
        /// </summary>
        public int selectedItem = -1;
        public MvxRecyclerAdapterExtended(IMvxAndroidBindingContext bindingContext)
        {
            _bindingContext = bindingContext;
            CreateDebugLog();
        }
        public MvxRecyclerAdapterExtended(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            CreateDebugLog();
        }

        private void CreateDebugLog()
        {
            var logProvider = Mvx.IoCProvider.Resolve<IMvxLogProvider>();
            // Logs under the MvxRecyclerAdapterExtended category, using a provider resolved from
            // the MvvmCross IoC container, which must already hold an IMvxLogProvider.
            Log = logProvider.GetLogFor<MvxRecyclerAdapterExtended>();
        }

        /// <summary>
        /// When true, assigning the same collection again still resubscribes and redraws; when
        /// false, that assignment is ignored.
        /// </summary>
        public bool ReloadOnAllItemsSourceSets { get; set; }

        protected IMvxAndroidBindingContext BindingContext => _bindingContext;

        public ICommand ItemClick
        {
            get => _itemClick;
            set
            {
                // Reassigning the same command does nothing. Replacing a non-null command logs a
                // warning and still takes effect.
                if (_itemClick == value)
                    return;

                if (_itemClick != null)
                {
                    Log.Warn(
                        "Changing ItemClick may cause inconsistencies where some items still call the old command.");
                }

                _itemClick = value;
            }
        }

        public void SetSelectedItem(int index)
        {
            selectedItem = index;
        }
        /// <summary>
        /// The ids are matched against InBoundItem.WebIntakeReviewId in OnBindViewHolder. The list
        /// is kept by reference, so later edits to it count at the next bind.
        /// </summary>
        public void SetListOfChange(IList<int> ListofChange)
        {
            _changeItems = ListofChange;
        }

        public ICommand ItemLongClick
        {
            get => _itemLongClick;
            set
            {
                if (_itemLongClick == value)
                    return;

                if (_itemLongClick != null)
                {
                    Log.Warn(
                        "Changing ItemLongClick may cause inconsistencies where some items still call the old command.");
                }

                _itemLongClick = value;
            }
        }

        /// <summary>
        /// MvxSetToNullAfterBinding tells MvvmCross to set this property to null when the binding
        /// is cleared, which through SetItemsSource drops the collection and disposes its
        /// subscription.
        /// </summary>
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
                // A new selector redraws the list only when there is data, since it may map
                // existing rows to other view types and layouts.
                if (_itemTemplateSelector == value) return;
                _itemTemplateSelector = value;
                if (_itemsSource != null) NotifyDataSetChanged();
            }
        }

        public override void OnViewAttachedToWindow(Java.Lang.Object holder)
        {
            base.OnViewAttachedToWindow(holder);

            // The cast assumes every holder came from OnCreateViewHolder; forwarding the call lets
            // the holder attach or detach its bindings along with the view.
            var viewHolder = (IMvxRecyclerViewHolder)holder;
            viewHolder.OnAttachedToWindow();
        }

        public override void OnViewDetachedFromWindow(Java.Lang.Object holder)
        {
            base.OnViewDetachedFromWindow(holder);

            var viewHolder = (IMvxRecyclerViewHolder)holder;
            viewHolder.OnDetachedFromWindow();
        }


        public override void OnViewRecycled(Java.Lang.Object holder)
        {
            base.OnViewRecycled(holder);

            // The recycle event is passed on to the holder before it is reused for another item.
            var viewHolder = (IMvxRecyclerViewHolder)holder;
            viewHolder.OnViewRecycled();
        }

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // A fresh binding context per holder keeps each row's DataContext separate from every
            // other row.
            var bindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);
            var vh = new MvxRecyclerViewHolder(InflateViewForHolder(parent, viewType, bindingContext), bindingContext);
            // The handlers read DataContext and the command at click time; ExecuteCommandOnItem
            // then filters out null or non-executable cases.
            vh.Click += (sender, args) => ExecuteCommandOnItem(ItemClick, vh.DataContext);
            vh.LongClick += (sender, args) => ExecuteCommandOnItem(ItemLongClick, vh.DataContext);
            return vh;
        }

        /// <summary>
        /// The command receives the clicked row's item. Nothing runs if the command or that item
        /// is null, or if CanExecute returns false.
        /// </summary>
        protected virtual void ExecuteCommandOnItem(ICommand command, object dataContext)
        {
            if (command == null)
                return;

            if (dataContext == null)
                return;

            if (!command.CanExecute(dataContext))
                return;

            command.Execute(dataContext);
        }

        public override int GetItemViewType(int position)
        {
            var item = GetItem(position);
            // Requires ItemTemplateSelector. The view type returned here comes back to
            // InflateViewForHolder, where the same selector picks the layout.
            return ItemTemplateSelector.GetItemViewType(item);
        }

        protected virtual View InflateViewForHolder(ViewGroup parent, int viewType, IMvxAndroidBindingContext bindingContext)
        {
            var itemTemplateId = ItemTemplateSelector.GetItemLayoutId(viewType);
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
                // Rows whose review id is in the change list are handed to ChangeAnimation.
                if (_changeItems != null && _changeItems.Contains(inboundItem.WebIntakeReviewId.Value))
                    ChangeAnimation(itemView);
            }

            if (item is IntermittentSingleDay)
            {
                var data = (IntermittentSingleDay)item;
                // Example: with selectedItem 3, the row whose Index is 3 gets #D8D8D8 and every
                // other IntermittentSingleDay row is reset to white, which clears grey left on a
                // recycled view.
                if (data.Index == selectedItem)
                {
                    HighLightSelectedRow(itemView, Android.Graphics.Color.ParseColor("#D8D8D8"));
                }
                else
                {
                    HighLightSelectedRow(itemView, Android.Graphics.Color.ParseColor("#FFFFFF"));
                }
            }


        }


        public void HighLightSelectedRow(View view, Android.Graphics.Color c)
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

        public virtual object GetItem(int position)
        {
            // The position is used as given and must lie between 0 and ItemCount - 1, as the
            // RecyclerView supplies it.
            return _itemsSource.ElementAt(position);
        }


        public int ItemTemplateId
        {
            get; set;
        }

        protected virtual void SetItemsSource(IEnumerable value)
        {
            // Assigning the same collection again is skipped unless ReloadOnAllItemsSourceSets is
            // true.
            if (_itemsSource == value && !ReloadOnAllItemsSourceSets)
                return;

            // The old subscription is released first so that changes to a previous collection stop
            // reaching this adapter.
            _subscription?.Dispose();
            _subscription = null;


            _itemsSource = value;
            if (_itemsSource != null && !(_itemsSource is IList))
            {
                Log.Warn("Binding to IEnumerable rather than IList - this can be inefficient, especially for large lists");
            }

            var newObservable = _itemsSource as INotifyCollectionChanged;
            if (newObservable != null)
            {
                // The weak subscription does not let a long-lived collection keep this adapter
                // alive.
                _subscription = newObservable.WeakSubscribe(OnItemsSourceCollectionChanged);
            }

            // Every accepted source, including null, ends with a full redraw.
            NotifyDataSetChanged();
        }

        protected virtual void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyDataSetChanged(e);
        }

        public virtual void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e)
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
                        // Moves are reported item by item: two items moved from index 0 to index 5
                        // give 0→5 and then 1→6.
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
                // count, is logged as a warning and not rethrown.
                Log.Warn("Exception masked during Adapter RealNotifyDataSetChanged {0}. Are you trying to update your collection from a background task? See http://goo.gl/0nW0L6", exception.ToLongString());
            }
        }

        public void ClearAllBindings()
        {

        }
    }
}

/*
 * A list adapter built on MvxAdapter. Its GetView inflates inboundlistitem rows without binding
 * data into them, and it reports each item and id as the row position. Every change notification
 * is routed through RealNotifyDataSetChanged, so any collection change, whatever its kind, causes
 * a full refresh. Exceptions raised during that refresh are logged as warnings instead of reaching
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Java.Lang;
using MvvmCross;
using MvvmCross.Binding.Extensions;

using MvvmCross.Exceptions;
using MvvmCross.Logging;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.WeakSubscription;
using Peldevia.myleave.Droid.Fragments;
using Peldevia.myleave.SharedLib.Models;
using Android.Widget;
using Java.Interop;
using Android.Widget;

using Android.Runtime;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using Peldevia.myleave.Droid.Views;
using Peldevia.myleave.SharedLib.Models;

    
namespace Peldevia.myleave.Droid.Adapters
{
     public class InboundLeaveAdapter:MvxAdapter
    {
        private readonly Activity context;
        private IEnumerable<InBoundItem> leaveInbound;
        protected IMvxLog Log;
        public InboundLeaveAdapter(Activity Context) : 
            base(Context)
        {
             // Only this constructor stores the Activity in context; the other constructors leave
             // it null.
             context = Context;
             CreateDebugLog();
        }

        public InboundLeaveAdapter(Context context)
                : base(context, MvxAndroidBindingContextHelpers.Current())
        {
            CreateDebugLog();
        }

        public InboundLeaveAdapter(Context context, IMvxAndroidBindingContext bindingContext)
                : base(context, bindingContext)
        {
            CreateDebugLog();
        }


        protected InboundLeaveAdapter(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
        {
            CreateDebugLog();
        }


        private void CreateDebugLog()
        {
            var logProvider = Mvx.IoCProvider.Resolve<IMvxLogProvider>();
            // Entries are logged under the MvxRecyclerAdapterExtended category.
            Log = logProvider.GetLogFor<MvxRecyclerAdapterExtended>();
        }
        
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A negative position gives no view. Otherwise a recycled convertView is returned
            // unchanged, and a new row is inflated only when none is offered.
            if (position < 0)
                return null;

            return convertView ?? LayoutInflater.From(parent.Context).Inflate(Resource.Layout.inboundlistitem, parent, false);

        }

        public override int Count
        {           
            get { return base.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // The int is converted to a Java.Lang.Object, so callers get back the position, not a
            // data item.
            return position;
        }

        public override long GetItemId(int position)
        {
            // Ids equal positions, matching GetItem.
            return position;
        }

        public override bool HasStableIds
        {
            get { return true; }
        }


        public override void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e)
        {
            // The change details in e are not used; adds, moves and removals all redraw the whole
            // list.
            RealNotifyDataSetChanged();
                       
        }
        public override void NotifyDataSetChanged()
        {
            RealNotifyDataSetChanged();
        }

        protected override void RealNotifyDataSetChanged()
        {
            try
            {
                base.NotifyDataSetChanged();
            }
            catch (System.Exception exception)
            {
                Log.Warn("Exception masked during Adapter RealNotifyDataSetChanged {0}. Are you trying to update your collection from a background task? See http://goo.gl/0nW0L6", exception.ToLongString());
            }
        }


    }
}

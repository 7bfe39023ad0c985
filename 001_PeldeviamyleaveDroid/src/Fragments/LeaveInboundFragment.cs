/*
 * Shows the leave items awaiting review (InBoundItem) for LeaveInboundViewModel in a recycler
 * view, with a spinner and an empty-state panel. OnCreateView sets up a vertical list, then binds
 * the view model's Isloading to IsVisible and its ListBound to this fragment's ListPost. The
 * ListPost setter swaps the list's items, toggles the empty panel and starts a background
 * transition on the first row. OnResume reloads the data through the view model each time the
 * fragment resumes.
 */
using Android.Widget;
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Binding.BindingContext;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Droid.Support.V4;
using System.Collections.Generic;
using Peldevia.myleave.SharedLib.ViewModels;
using Peldevia.myleave.SharedLib.Models;
using Android.Graphics.Drawables;

namespace Peldevia.myleave.Droid.Fragments
{
    [MvxFragmentPresentation(typeof(RootViewModel),
    Resource.Id.frame_container, IsCacheableFragment = false, AddToBackStack = false)]
    [Register("peldevia.myleave.droid.fragments.LeaveInboundFragment")]
    public class LeaveInboundFragment : MvvmCross.Droid.Support.V4.MvxFragment<LeaveInboundViewModel>
    {
        private ProgressBar Loader { get; set; }

        /// <summary>
        /// Mirrors the setter's inverted mapping: true means the spinner is hidden, whether Gone or
        /// Invisible.
        /// </summary>
        public bool IsVisible
        {
            get => Loader.Visibility == ViewStates.Gone || Loader.Visibility == ViewStates.Invisible;
            set
            {
                if (!value)
                {
                    Loader.Visibility = ViewStates.Visible;
                }
                else Loader.Visibility = ViewStates.Gone;
            }
        }

        MvxRecyclerView recyclerView;
        View view;
        private IList<InBoundItem> _ListPost;
        /// <summary>
        /// A null value only updates the field. A non-null list replaces the items, then sets
        /// empty-state visibility and tries the first-row transition, in that order.
        /// </summary>
        public IList<InBoundItem> ListPost
        {
            get => _ListPost;
            set
            {
                _ListPost = value;
                if (value != null)
                {
                    recyclerView.ItemsSource = value;
                    ShowEmptyImage(value.Count);
                    ShowTransition(value.Count);
                }
            }
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            this.HasOptionsMenu = true;


            view = this.BindingInflate(Resource.Layout.leave_inbound_fragment, null);
            recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.listView);


            if (recyclerView != null)
            {
                recyclerView.HasFixedSize = true;
                var layoutManager = new LinearLayoutManager(this.Activity);
                recyclerView.SetLayoutManager(layoutManager);
            }


            Loader = view.FindViewById<ProgressBar>(Resource.Id.pbRoundCornerProgressBar);


            // Applied only after Loader and recyclerView are found, since values pushed by these
            // bindings reach setters that use them.
            var set = this.CreateBinding(this);
            set.For(v => v.IsVisible).To<LeaveInboundViewModel>(vm => vm.Isloading).Apply();

            var set2 = this.CreateBinding(this);
            set2.For(v => v.ListPost).To<LeaveInboundViewModel>(vm => vm.ListBound).Apply();

            this.Activity.Title = base.ViewModel.PageTitle;

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Called on every resume, so the awaiting-review list is reloaded whenever the
            // fragment comes back.
            ViewModel.RefreshData();
        }

        /// <summary>
        /// Fades the first row's background over 5000 ms when the list has items. The holder for
        /// position 0 is null until that row is laid out, which can happen right after ItemsSource
        /// is set, and then nothing runs. The row's background must be a TransitionDrawable, or the
        /// cast throws InvalidCastException.
        /// </summary>
        public void ShowTransition(int count)
        {
            if (count > 0)
            {
                var viewHolder = recyclerView.FindViewHolderForAdapterPosition(0);
                if(viewHolder != null)
                {
                    var holderView = viewHolder.ItemView;
                    var transition = (TransitionDrawable)holderView.Background;
                    transition.StartTransition(5000);
                }
            }
        }

        /// <summary>
        /// Finds the empty panel afresh on each call. Zero shows the panel and hides the list; a
        /// positive count does the reverse.
        /// </summary>
        public void ShowEmptyImage(int count)
        {
            LinearLayout summery_layout = view.FindViewById<LinearLayout>(Resource.Id.empty_summary_layout);
            if (count > 0)
            {
                summery_layout.Visibility = ViewStates.Gone;
                recyclerView.Visibility = ViewStates.Visible;
            }
            else
            {
                recyclerView.Visibility = ViewStates.Gone;
                summery_layout.Visibility = ViewStates.Visible;
            }
        }
    }
}

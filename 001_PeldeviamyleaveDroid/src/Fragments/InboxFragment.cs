/*
 * Shows the inbox list of leave items for InboxViewModel in a recycler view, with a spinner and an
 * empty-state panel. OnCreateView gives the list a vertical LinearLayoutManager, then binds three
 * things. These are the view model's Isloading to IsVisible, its ListPost to this fragment's
 * ListPost, and the list's item click to LeaveInboxSelectedCommnad. Each list delivered through
 * the binding replaces the recycler's items and switches between list and empty panel. OnResume
 * asks the view model to reload every time the fragment comes back.
 */
using MvvmCross.Droid.Support.V7.RecyclerView;

using Android.Views;
using AndroidX.RecyclerView.Widget;
using System.Collections.Generic;
using Android.Widget;
using Android.OS;
using Android.Runtime;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Peldevia.myleave.SharedLib.ViewModels;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Peldevia.myleave.SharedLib.Models;
using MvvmCross.Binding.BindingContext;

namespace Peldevia.myleave.Droid.Fragments
{
    [MvxFragmentPresentation(typeof(RootViewModel),
    Resource.Id.frame_container, IsCacheableFragment = false, AddToBackStack = false)]
    [Register("peldevia.myleave.droid.fragments.InboxFragment")]
    public class InboxFragment : MvvmCross.Droid.Support.V4.MvxFragment<InboxViewModel>
    {
        /// <summary>
        /// Assigned in OnCreateView before the bindings are applied, since the IsVisible setter
        /// dereferences it.
        /// </summary>
        private ProgressBar Loader { get; set; }

        public bool IsVisible
        {
            // Reads back with the same inversion: true while the spinner is Gone or Invisible.
            get => Loader.Visibility == ViewStates.Gone || Loader.Visibility == ViewStates.Invisible;
            // Setting true hides the spinner (Gone); setting false shows it.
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
        private IList<LeaveItemInbox> _ListPost;
        /// <summary>
        /// A null value is stored but leaves the recycler and empty panel as they were. A non-null
        /// list, even an empty one, becomes the items source and drives ShowEmptyImage with its
        /// count.
        /// </summary>
        public IList<LeaveItemInbox> ListPost
        {
            get => _ListPost;
            set
            {
                _ListPost = value;
                if(value !=null)
                {
                    recyclerView.ItemsSource = value;
                    ShowEmptyImage(value.Count);
                }
            }
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            this.HasOptionsMenu = true;


            view = this.BindingInflate(Resource.Layout.inbox_fragment, null);
            recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.listView);
            

            if (recyclerView != null)
            {
                // Row changes don't alter the list's own size, letting the recycler skip relayout
                // of itself.
                recyclerView.HasFixedSize = true;
                var layoutManager = new LinearLayoutManager(this.Activity);
                recyclerView.SetLayoutManager(layoutManager);
            }

            this.Activity.Title = base.ViewModel.PageTitle; ;

            Loader = view.FindViewById<ProgressBar>(Resource.Id.pbRoundCornerProgressBar);


            // Applied after recyclerView and Loader are found, because a value pushed by a binding
            // reaches setters that use both.
            var set = this.CreateBinding(this);
            set.For(v => v.IsVisible).To<InboxViewModel>(vm => vm.Isloading).Apply();

            var set1 = this.CreateBinding(recyclerView);
            // Bound by the string name of the recycler's ItemClick target, so a tapped row's item
            // is handed to the command.
            set1.For("ItemClick").To<InboxViewModel>(vm => vm.LeaveInboxSelectedCommnad).Apply();

            var set2 = this.CreateBinding(this);
            set2.For(v => v.ListPost).To<InboxViewModel>(vm => vm.ListPost).Apply();

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Runs on every resume, not just the first, so the list reloads whenever the fragment
            // returns to the foreground.
            ViewModel.RefreshData();
        }

        /// <summary>
        /// Looks the empty panel up on each call. A count of 0 hides the list and shows the panel;
        /// any positive count does the reverse.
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

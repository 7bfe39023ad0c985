using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Peldevia.myleave.SharedLib.ViewModels;

namespace Peldevia.myleave.Droid.Fragments
{
    /// <summary>
    /// The "Absence History" tab: the user's leave claims with their reviews, bound in the layout,
    /// reloaded on every resume.
    /// </summary>
    [MvxFragmentPresentation(typeof(RootViewModel),
    Resource.Id.frame_container, IsCacheableFragment = false, AddToBackStack = false)]
    [Register("peldevia.myleave.droid.fragments.LeaveHistoryFragment")]
    public class LeaveHistoryFragment : MvvmCross.Droid.Support.V4.MvxFragment<LeaveHistoryViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.leave_history_fragment, null);
            view.FindViewById<MvxRecyclerView>(Resource.Id.listView).Adapter = new ReviewsAdapter(ViewModel, (IMvxAndroidBindingContext)BindingContext);
            empty = view.FindViewById(Resource.Id.empty_summary_layout);
            this.CreateBinding(this).For(v => v.IsListEmpty).To<LeaveHistoryViewModel>(vm => vm.IsListHistoryEmpty).Apply();
            return view;
        }

        View empty;

        // The view model's "true" / "false": the empty summary shows only when the history is empty.
        public string IsListEmpty
        {
            get => empty.Visibility == ViewStates.Visible ? "true" : "false";
            set => empty.Visibility = value == "true" ? ViewStates.Visible : ViewStates.Gone;
        }

        public override void OnResume()
        {
            base.OnResume();
            ViewModel.RefreshData();
        }

        /// <summary>
        /// A review row's binding context is the review, so its list gets the view model's commands here: a
        /// review opens its details, its date count opens its dates.
        /// </summary>
        class ReviewsAdapter : MvxRecyclerAdapter
        {
            readonly LeaveHistoryViewModel vm;

            public ReviewsAdapter(LeaveHistoryViewModel vm, IMvxAndroidBindingContext context) : base(context)
            {
                this.vm = vm;
            }

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                var holder = base.OnCreateViewHolder(parent, viewType);
                var reviews = holder.ItemView.FindViewById<MvxRecyclerView>(Resource.Id.reviewList);
                if (reviews != null)
                {
                    reviews.Adapter = new ReviewsAdapter(vm, BindingContext);
                    reviews.ItemClick = vm.LeaveItemSelectedCommand;
                }
                var dates = holder.ItemView.FindViewById<TextView>(Resource.Id.txtReviewDateCount);
                if (dates != null)
                    dates.Click += (s, e) => vm.LeaveDateGroupSelected.Execute(((IMvxRecyclerViewHolder)holder).DataContext);
                return holder;
            }
        }
    }
}

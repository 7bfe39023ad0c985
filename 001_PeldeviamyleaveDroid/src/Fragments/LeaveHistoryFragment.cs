using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Peldevia.myleave.SharedLib.ViewModels;

namespace Peldevia.myleave.Droid.Fragments
{
    /// <summary>
    /// The "Absence History" tab: the user's leave claims, bound in the layout, reloaded on every
    /// resume.
    /// </summary>
    [MvxFragmentPresentation(typeof(RootViewModel),
    Resource.Id.frame_container, IsCacheableFragment = false, AddToBackStack = false)]
    [Register("peldevia.myleave.droid.fragments.LeaveHistoryFragment")]
    public class LeaveHistoryFragment : MvvmCross.Droid.Support.V4.MvxFragment<LeaveHistoryViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            return this.BindingInflate(Resource.Layout.leave_history_fragment, null);
        }

        public override void OnResume()
        {
            base.OnResume();
            ViewModel.RefreshData();
        }
    }
}

/*
 * Shows continuous leave details for ContLeaveDetailsViewModel in the activity_continuous_leave
 * layout, and takes its toolbar, timeout and loading behaviour unchanged from BaseActivity.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Peldevia.myleave.Droid.Activities
{
    [Activity(
        Label = "ContinuousLeaveActivity"
    )]


    public class ContinuousLeaveActivity : BaseActivity<SharedLib.ViewModels.ContLeaveDetailsViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        protected override int LayoutResource => Resource.Layout.activity_continuous_leave;
    }


}

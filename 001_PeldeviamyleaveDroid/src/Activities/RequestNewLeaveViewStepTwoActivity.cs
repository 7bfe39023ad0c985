using Android.App;
using Android.OS;
using AndroidX.AppCompat.App;
using Peldevia.myleave.Droid.Converters;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Permissions;
using Peldevia.myleave.SharedLib.Services;
using Peldevia.myleave.SharedLib.ViewModels;
using MvvmCross;
using MvvmCross.Binding.BindingContext;

namespace Peldevia.myleave.Droid.Activities
{	
	/// <summary>
	/// Step 2 of the leave request.
	/// </summary>
	[Activity(Label = "RequestNewLeaveViewStepTwoActivity")]			
	public class RequestNewLeaveViewStepTwoActivity : BaseActivity<RequestNewLeaveViewStepTwoViewModel>
	{

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        protected override int LayoutResource => Resource.Layout.activity_request_new_leave_in_page2;
    }
}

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
	/// Plain Activity with no layout or view model, so the screen shows nothing beyond the empty
	/// window.
	/// </summary>
	[Activity(Label = "RequestNewLeaveViewStepTwoActivity")]			
	public class RequestNewLeaveViewStepTwoActivity : Activity
	{

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
    }
}

/*
 * Runs the second page of a leave request, titled from the view model's PageTitle. Its three date
 * fields take their value from a date picker rather than typing. Each field opens the picker when
 * it gains focus and receives the chosen date as a short date string. Focus then moves to the
 * instructions label, so the next tap on a field focuses it again.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using AndroidX.AppCompat.App;
using Peldevia.myleave.Droid.Converters;
using Peldevia.myleave.Droid.Fragments;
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
            Title = ViewModel.PageTitle;
            foreach (var id in new[] { Resource.Id.ReqBegDate, Resource.Id.ReqEndDate, Resource.Id.IntermitDate })
                PickDate(FindViewById<EditText>(id));
        }

        // As the expected delivery date of step 1: the date comes from DatePickerFragment, and
        // focus moves away so that the next tap opens it again.
        void PickDate(EditText field)
        {
            disableSoftKeyboardForInput(field);
            field.FocusChange += (sender, e) =>
            {
                // FocusChange fires both on gaining and on losing focus; this guard ignores the
                // loss, which the RequestFocus below triggers.
                if (!field.IsFocused)
                    return;
                DatePickerFragment.NewInstance(time => field.Text = time.ToShortDateString()).Show(FragmentManager, DatePickerFragment.TAG);
                FindViewById(Resource.Id.LblInstructions).RequestFocus();
            };
        }
        protected override int LayoutResource => Resource.Layout.activity_request_new_leave_in_page2;
    }
}

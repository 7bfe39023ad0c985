/*
 * Shows an employee's hire date and hours worked. The view model's AccountInfoData is bound to
 * UserInformationData, and that setter redraws the labels through Displaycontent. OnCreate finds
 * the labels before applying the bindings, because a bound value reaching the setter writes
 * straight to them. The state-hours pair starts hidden and is shown only when that figure is
 * positive.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Peldevia.myleave.SharedLib.Calendars;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.ViewModels;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using Widget = AndroidX.CardView.Widget;

namespace Peldevia.myleave.Droid.Activities
{
    /// <summary>
    /// Represents employee information screen
    /// </summary>
    [Activity(Label = "Employee Information", LaunchMode = LaunchMode.SingleTop, Icon = "@drawable/ic_launcher")]
    public class AccountInformationActivity : BaseActivity<AccountInformationViewModel>
    {

        private UserAccountInfoSmall userInformation;
        private TextView lbl_HireDate, lbl_Worked12months, lbl_for_Worked6months  , lbl_Worked6months  ;

        public UserAccountInfoSmall UserInformationData
        {
            get => userInformation;
            set
            {
                // A null value is still stored but leaves the labels as they were; only a non-null
                // record redraws them.
                userInformation = value;
                if (value != null)
                {
                    Displaycontent();
                }
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            setupToolBar();
            this.Title = "Employee Information";

            lbl_HireDate = FindViewById<TextView>(Resource.Id.lbl_hireDate);
            lbl_Worked12months = FindViewById<TextView>(Resource.Id.lbl_worked12months);

            lbl_for_Worked6months = FindViewById<TextView>(Resource.Id.lbl_for_worked6months);
            lbl_Worked6months = FindViewById<TextView>(Resource.Id.lbl_worked6months);

            // Invisible rather than Gone, so the hidden pair keeps its space in the layout.
            lbl_for_Worked6months.Visibility = ViewStates.Invisible;
            lbl_Worked6months.Visibility = ViewStates.Invisible;

            this.CreateBinding(this).For(s => s.UserInformationData).To((AccountInformationViewModel vm) => vm.AccountInfoData).Apply();

            // Bound by property name through the Visibility converter, which turns the Isloading
            // flag into a view visibility.
            this.CreateBinding(this).For("IsLoaderVisible").To((AccountInformationViewModel vm) => vm.Isloading).WithConversion("Visibility").Apply();

        }
        /// <summary>
        /// Returns the ID for this activity's UI layout resource.
        /// </summary>
        protected override int LayoutResource { get => Resource.Layout.activity_accountInfo; }

        public  void Displaycontent()
        {
            if (UserInformationData!=null)
            { 
                // HireDate must hold a value, since .Value on an empty nullable throws; "d" is the
                // current culture's short date pattern.
                lbl_HireDate.Text = UserInformationData.HireDate.Value.ToString("d");

                // UpdateDate is used when set, else CreateDate. For example, 1500 hours with no
                // UpdateDate gives "1500 hours", a line break, then "as of" and CreateDate as a
                // short date.
                lbl_Worked12months.Text = UserInformationData.HrsWorkedPast12Mo + " hours \nas of " + (UserInformationData.UpdateDate ?? UserInformationData.CreateDate).Value.ToString("d");

                    // Zero or negative state hours leave the pair untouched, so on first display
                    // it stays hidden.
                    if (UserInformationData.HrsWorkedPastForState>0 )
                {
                    string asOff;
                    if (UserInformationData.UpdateDate != null)
                        asOff = UserInformationData.UpdateDate.Value.ToString("d");
                    else
                        asOff = UserInformationData.CreateDate.Value.ToString("d");

                    lbl_for_Worked6months.Visibility = ViewStates.Visible;
                    lbl_Worked6months.Visibility = ViewStates.Visible;
                    lbl_Worked6months.Text = UserInformationData.HrsWorkedPastForState + " hours \nas of " + asOff;
                }



            }
        }
      

        private void setupToolBar()
        {
            // The layout must contain a toolbar with this id, and SetSupportActionBar must run
            // before SupportActionBar is used for the back arrow.
            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.icon_arrow_back_red);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The toolbar's home/up button closes the screen.
                case Android.Resource.Id.Home:
                    Finish();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }
    }
}

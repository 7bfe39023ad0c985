/*
 * Runs the change-password screen. Its three password fields are bound to the view model, and the
 * view model's Isloading drives IsVisible, which hides the keyboard and shows or hides a saving
 * overlay. The toolbar's cross icon closes the screen.
 */
using Peldevia.myleave.SharedLib.ViewModels;
using Android.App;
using Android.Content.PM;
using Android.Widget;
using Android.OS;
using MvvmCross.Binding.BindingContext;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Peldevia.myleave.SharedLib.Models;
using Android.Content;
using Plugin.Fingerprint;
using Peldevia.myleave.SharedLib.Services;
using Java.Security;
using MvvmCross;

namespace Peldevia.myleave.Droid.Activities
{
    [Activity(Label = "Settings Change Password", Icon = "@drawable/ic_launcher", LaunchMode = LaunchMode.SingleTask)]
    public class SettingsChangePwdActivity : BaseActivity<SettingsChangePwdViewModel>
    {
        private EditText OldTxtPassword;
        private EditText ReTxtPassword;
        private EditText TxtPassword;
        private TextView lblChangePwdHelper;

        /// <summary>
        /// Targeted by name through the "IsVisible" binding in OnCreate, so renaming it quietly
        /// breaks the loading overlay.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return IsLoadingVisible();
            }

            set
            {
                if (value)
                {
                    // The keyboard is closed first so it does not stay over the overlay while
                    // saving.
                    hideSoftKeyBoard();
                    ShowLoading("Saving Changes.");
                }
                else
                {
                    HideLoading();
                }
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            OldTxtPassword = FindViewById<EditText>(Resource.Id.OldTxtPassword);
            ReTxtPassword = FindViewById<EditText>(Resource.Id.ReTxtPassword);
            TxtPassword = FindViewById<EditText>(Resource.Id.TxtPassword);
            lblChangePwdHelper = FindViewById<TextView>(Resource.Id.lblChangePwdHelper);
            lblChangePwdHelper.Text= "Please enter all information to change your password";

            // Get our toolbar from the layout
            setupToolBar();

            this.CreateBinding(TxtPassword).To((SettingsChangePwdViewModel vm) => vm.TxtPassword).Apply();
            this.CreateBinding(ReTxtPassword).To((SettingsChangePwdViewModel vm) => vm.ReTxtPassword).Apply();
            this.CreateBinding(OldTxtPassword).To((SettingsChangePwdViewModel vm) => vm.OldTxtPassword).Apply();
            
           // Binds the activity itself as target; the property is named as a string, so it must
           // match IsVisible exactly.
           this.CreateBinding(this).For("IsVisible").To((SettingsChangePwdViewModel vm) => vm.Isloading).Apply();
        }

        private void setupToolBar()
        {
            // Get our toolbar from the layout
            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            // Must run before SupportActionBar is used below, because that property is only set
            // once a toolbar is installed.
            SetSupportActionBar(toolbar);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.cross);
        }

        protected override int LayoutResource => Resource.Layout.activity_settings_change_password;


        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Home is the toolbar's up button, shown here as the cross; it is handled by finishing
            // and returning true, while other items go to the base class.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                this.Finish();
            }
            else return base.OnOptionsItemSelected(item);
            return true;
        }
    }
}

/*
 * Runs the main screen: a navigation drawer whose choices are passed to RootViewModel for
 * navigation. OnCreate sets up the image loader, fills the drawer header from the stored session,
 * registers the push token when a new one is flagged in shared preferences, warns if Play services
 * are unavailable, and hides menu entries that the dynamic settings turn off. It then wires drawer
 * clicks to view-model navigation and binds Isfeedback to the view model's IsFeedBack. The toolbar
 * home button opens the drawer, and the Back key is caught in OnKeyDown to ask for confirmation
 * before logging out.
 */
using System;

using Android.App;
using Android.Views;
using Android.Widget;
using Android.OS;
using AndroidX.AppCompat.Widget;
using Peldevia.myleave.SharedLib.ViewModels;
using AndroidX.DrawerLayout.Widget;
using MvvmCross.Binding.BindingContext;
using UniversalImageLoader.Core;
using Peldevia.myleave.SharedLib;
using MvvmCross.Droid.Support.V4;
using Plugin.FileUploader;
using Plugin.FileUploader.Abstractions;
using Peldevia.myleave.SharedLib.Models.API;
using Java.IO;
using Peldevia.myleave.SharedLib.Services;
using Xamarin.Essentials;
using System.Net.Http;
using Microsoft.AppCenter.Analytics;
using Peldevia.myleave.SharedLib.Services.API;
using static AndroidX.DrawerLayout.Widget.DrawerLayout;
using static Android.Widget.TextView;
using static Android.Views.View;
using MvvmCross.Droid.Support.V7.AppCompat;
using AndroidX.Fragment.App;
using Fragment = AndroidX.Fragment.App.Fragment;
using FragmentManager = AndroidX.Fragment.App.FragmentManager;
using FragmentTransaction = AndroidX.Fragment.App.FragmentTransaction;
using static Google.Android.Material.Navigation.NavigationView;
using AndroidX.Core.Content;
using Firebase.Iid;
using static Google.Android.Material.BottomSheet.BottomSheetDialogFragment;
using FFImageLoading;
using FFImageLoading.Views;
using Peldevia.myleave.Droid.Services;
using Android.Content;
using static AndroidX.Core.View.ActionProvider;
using Android.Runtime;

namespace Peldevia.myleave.Droid.Activities
{
    /// <summary>
    /// SingleTop means that launching this activity while it is already on top reuses the existing
    /// instance instead of stacking a new one.
    /// </summary>
    [Activity(Icon = "@drawable/ic_launcher", LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
    public class RootView : BaseActivity<RootViewModel>
    {

        DrawerLayout drawerLayout;
        private Google.Android.Material.Navigation.NavigationView navigationView;
        protected override int LayoutResource => Resource.Layout.RootView;
        private FirebaseInstanceId instance;
        IMenu MainMenu;

        private bool _isFeedback;
        /// <summary>
        /// Binding target set up at the end of OnCreate. The setter only acts when true arrives, by
        /// calling ShowFeedBackDiaglog; a false value does nothing.
        /// </summary>
        public bool Isfeedback
        {
            get => _isFeedback;
            set
            {
                if (value)
                    ShowFeedBackDiaglog();
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {

            base.OnCreate(savedInstanceState);
            // The global image loader must be initialised before any view asks it to load an
            // image, so this runs right after base.OnCreate.
            ImageLoaderConfiguration config = ImageLoaderConfiguration.CreateDefault(ApplicationContext);
            ImageLoader.Instance.Init(config);
            drawerLayout = FindViewById<DrawerLayout>(Resource.Id.DrawerLayout);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_menu);
            navigationView = FindViewById<Google.Android.Material.Navigation.NavigationView>(Resource.Id.nav_view);

            //Getting header layout
            var header = LayoutInflater.From(this).Inflate(Resource.Layout.nav_header, null);
            TextView username = (TextView)header.FindViewById(Resource.Id.profileName);
            username.Text = Settings.oSession.Session.UserFirstName + " " + Settings.oSession.Session.UserLastName;
            TextView tvJobTitle = (TextView)header.FindViewById(Resource.Id.profileJobTitle);
            tvJobTitle.Text = Settings.jobTitle;
            TextView profileInitial = (TextView)header.FindViewById(Resource.Id.profileInitial);
            // Initials are the first character of each name, upper-cased: a first name starting
            // with "a" and a last name starting with "b" give "AB". Both names must be non-empty,
            // because Substring(0, 1) throws on an empty string.
            profileInitial.Text = Settings.oSession.Session.UserFirstName.Substring(0, 1).ToUpper()+ Settings.oSession.Session.UserLastName.Substring(0, 1).ToUpper();
            //adding header top of the menu

            navigationView.AddHeaderView(header);

            //Push Notification Trigger
            ISharedPreferences sharedPreferences = Android.App.Application.Context.GetSharedPreferences("PUSH_DEVICE", FileCreationMode.Private);
            // The "PUSH_DEVICE" preferences hold the current push token and a string flag, "true"
            // or "false", that marks the token as newly issued.
            ISharedPreferencesEditor edit = sharedPreferences.Edit();
            string pushtoken = sharedPreferences.GetString("PushDeviceToken", "");
            string IsNewPushtoken = sharedPreferences.GetString("IsNewPushDeviceToken", "");

            // With no stored token, a refresh is requested instead. The value read above is still
            // empty, so the registration block below is skipped on this pass and waits for a later
            // OnCreate.
            if (string.IsNullOrEmpty(pushtoken))
            {
                FCMHelper.RefreshToken(this, edit);
            }

            // The flag defaults to "", so Equals cannot throw. It is set back to "false" and
            // applied before registering, so a later OnCreate does not register the same token
            // again.
            if (!string.IsNullOrEmpty(pushtoken) && IsNewPushtoken.Equals("true"))
            {
                //code for triggering registered devices login flow for the first time  
                edit.PutString("IsNewPushDeviceToken", "false");
                edit.Apply();
                Settings.IsNewDeviceRegistration = true;
                var oldToken = sharedPreferences.GetString("oldDeviceToken", "");
                ViewModel.RegisterDeviceId(pushtoken, 56324);
            }

            var toast = new MvxAndroidToastService(this);
            // Check for Google play service
            //Check for Google play service
            string errortoken = FCMHelper.IsPlayServicesAvailable(this);
            // FCMHelper signals availability with an empty string; any other returned text is
            // treated as the error message and shown in a toast.
            bool playServicesAvailable = errortoken == string.Empty;
            if (!playServicesAvailable)
            {
                toast.DisplayError(errortoken);
            }

            // A null value is normalised to "" so that the ToLower call below cannot throw.
            if (Settings.dynamicSettings.COMMUNICATION == null)
            {
                Settings.dynamicSettings.COMMUNICATION = "";
            }

            // When EMPLOYEE_INFO is false, the account-info item is hidden from the drawer menu.
            if (!Settings.dynamicSettings.EMPLOYEE_INFO)
            {
                var menu = navigationView.Menu;
                var employeeInfoItem = menu.FindItem(Resource.Id.layout_Account_Info);
                employeeInfoItem.SetVisible(false);
            }

            // Dat_COMMUNICATION
            if (Settings.dynamicSettings.COMMUNICATION.ToLower() == "false")
            {
                var menu = navigationView.Menu;
                var communicationMenuItem = menu.FindItem(Resource.Id.layout_Communication);
                communicationMenuItem.SetVisible(false);

                
            }

            // Each selection marks the item as checked and passes its id to the matching
            // view-model navigation. Unknown ids do nothing, but every selection closes the
            // drawer.
            navigationView.NavigationItemSelected +=
                    (sender, e) =>
                    {
                        e.MenuItem.SetChecked(true);

                        switch (e.MenuItem.ItemId)
                        {
                            case Resource.Id.layout_Home:
                                ViewModel.ShowHome();
                                break;
                            case Resource.Id.layout_Communication:

                                      ViewModel.ShowInbox();
                                
                                break;
                            case Resource.Id.layout_Feedback:
                                ViewModel.ShowFeedback();
                                break;
                            case Resource.Id.layout_Settings:
                                ViewModel.ShowSettings();
                                break;
                            case Resource.Id.layout_Signout:
                                ViewModel.DoSignout();
                                break;
                            case Resource.Id.layout_Docs:
                                ViewModel.ShowDocUpload();
                                break;
                            case Resource.Id.layout_Accounts:
                                ViewModel.ShowAccountBalance();
                                break;
                            case Resource.Id.layout_Account_Info:
                                ViewModel.ShowAccountInfo();
                                break;
                        }

                        drawerLayout.CloseDrawers();
                    };
            // Home is shown only on a fresh start. When the activity is recreated with saved
            // state, this is skipped so a second home screen is not pushed.
            if (savedInstanceState == null)
            {
                ViewModel.ShowHome();
            }
            // When the view model sets IsFeedBack to true, the binding calls the Isfeedback
            // setter, which runs ShowFeedBackDiaglog.
            var set = this.CreateBinding(this);
            set.For("Isfeedback").To<RootViewModel>(vm => vm.IsFeedBack);
            set.Apply();
        }
        protected override void OnStart()
        {
            base.OnStart();
        }
        protected override void OnResume()
        {
            base.OnResume();
        }
        /// <summary>
        /// Sends the whole task to the background and keeps this activity alive, rather than
        /// finishing it and returning to a previous screen.
        /// </summary>
        public override void OnBackPressed()
        {
            MoveTaskToBack(true);

        }

        /// <summary>
        /// Android.Resource.Id.Home is the toolbar's home button, which OnCreate shows with the
        /// ic_menu icon. It opens the drawer from the start edge, and all other items go to the
        /// base handling.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    drawerLayout.OpenDrawer(AndroidX.Core.View.GravityCompat.Start);
                    return true;
            }

            return base.OnOptionsItemSelected(item);

        }

        public void ShowFeedBackDiaglog()
        {
        }

        /// <summary>
        /// Sends the Back key to the lowercase onBackPressed confirmation, not to the OnBackPressed
        /// override above.
        /// </summary>
        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            // RepeatCount 0 limits this to the first event of a press, so holding Back does not
            // open a stack of dialogs. The key is consumed, so the dialog stays up.
            if (keyCode == Keycode.Back && e.RepeatCount == 0)
            {
                onBackPressed();
                return true;
            }

            return base.OnKeyDown(keyCode, e);
        }
        /// <summary>
        /// A separate method from the OnBackPressed override. It builds a new confirmation dialog
        /// each time it is called.
        /// </summary>
        public void onBackPressed()
        {
            Dialog dialog = new Dialog(this);
            dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            dialog.SetCancelable(false);
            // On Android, SetCanceledOnTouchOutside(true) also turns cancelable back on, so this
            // later call decides how the dialog can be closed.
            dialog.SetCanceledOnTouchOutside(true);
            dialog.SetContentView(Resource.Layout.app_confirmation_popup);
            ImageView image_error = dialog.FindViewById<ImageView>(Resource.Id.image_error);
            TextView tv_title = dialog.FindViewById<TextView>(Resource.Id.tv_title);
            TextView message = dialog.FindViewById<TextView>(Resource.Id.message);
            Button yes = dialog.FindViewById<Button>(Resource.Id.yes);
            Button cancel = dialog.FindViewById<Button>(Resource.Id.Cancel);
            image_error.SetImageResource(Resource.Drawable.icon_confirmation);
            tv_title.Text = "Warning";
            message.Text = "You are about to be logged out. \nTap \"OK\" to end your session now or tap \"CANCEL\" to continue the session. ";
            // OK calls DoLogout and does not dismiss the dialog itself.
            yes.Click += (sender, e) =>
            {
                ViewModel.DoLogout();

            };
            // Cancel is made visible explicitly, and it only dismisses the dialog, so the session
            // continues.
            cancel.Visibility = ViewStates.Visible;
            cancel.Click += (sender, e) =>
            {
                dialog.Dismiss();

            };
            dialog.Show();

        }
    }
}

/*
 * Collects free-text feedback. The EditText is bound to MessageFeedback, and IsVisible is bound to
 * Isloading. When loading starts, the soft keyboard is hidden and an overlay with a fixed
 * processing message is shown. When loading ends, the overlay is removed. The toolbar's home
 * button closes the screen.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.ViewPager.Widget;
using Peldevia.myleave.SharedLib.ViewModels;
using Android.Views.InputMethods;



namespace Peldevia.myleave.Droid.Activities
{
    [Activity(Label = "Provide Feedback",
            LaunchMode = Android.Content.PM.LaunchMode.SingleTop,
            Icon = "@drawable/ic_launcher",
            // setting the window to resize and to handle the keyboard.
            WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class SettingsFeedbackActivity : BaseActivity<FeedbackViewModel>
    {
        private EditText feedbackText;
        private Button sendFeedback;

        public bool IsVisible
        {
            get => IsLoadingVisible();
            set
            {
                if (value)
                {
                    // The keyboard is hidden before the overlay appears, so the overlay is not
                    // drawn behind it.
                    hideSoftKeyBoard();
                    ShowLoading("Please wait while we are processing your feedback.");
                }
                else
                    HideLoading();
            }
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.setupToolBar();

            feedbackText = FindViewById<EditText>(Resource.Id.feedbackText);

            this.CreateBinding(feedbackText).To<FeedbackViewModel>(vm => vm.MessageFeedback).Apply();

            this.CreateBinding(this).For("IsVisible").To<RegisterStepOneViewModel>(vm => vm.Isloading).Apply();
            this.CreateBinding(this).For("LoadingMessage").To<SettingsTimeZoneViewModel>(vm => vm.LoadingMessage).Apply();
        }

        private void setupToolBar()
        {
            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Mipmap.mw_menu_22);
        }

        protected override int LayoutResource => Resource.Layout.manage_leave_selfservice_feedback;

        /// <summary>
        /// Home is the up button enabled in setupToolBar, and handling it finishes this activity.
        /// Other items go to the base class.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item) {
            switch (item.ItemId) {
                case Android.Resource.Id.Home:
                    this.Finish();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

    }
}

/*
 * Drives the login screen. OnCreate locks the screen to portrait, looks up its views and shows or
 * hides the biometric controls depending on the view model. It fills in the stored username and
 * version label, and turns an underlined label into a privacy-policy link. A binding ties
 * IsVisible to the view model's Isloading, so the loading overlay and keyboard follow the view
 * model's state. Authentication starts last, after every view and binding exists. Back sends the
 * task to the background instead of closing the screen.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using FFImageLoading;
using Microsoft.AppCenter.Crashes;
using MvvmCross.Binding.BindingContext;
using MvvmCross.ViewModels;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Peldevia.myleave.SharedLib;
using Peldevia.myleave.SharedLib.ServiceHelpers;
using Peldevia.myleave.SharedLib.ViewModels;
using System;

namespace Peldevia.myleave.Droid.Activities
{
    [MvxViewFor(typeof(LoginViewModel))]
    [Android.App.ActivityAttribute(Label = "LoginActivity", WindowSoftInputMode = SoftInput.AdjustResize)]

    public class LoginView : BaseActivity<LoginViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            RequestedOrientation = ScreenOrientation.Portrait;

            SetContentView(Resource.Layout.login_screen);
            NotifificationView = FindViewById<TextView>(Resource.Id.loginMsgNotice);
            ImageLogo = FindViewById<ImageView>(Resource.Id.imgLogo);
            FooterText = FindViewById<TextView>(Resource.Id.footerText);
            VersionLabel = FindViewById<TextView>(Resource.Id.versionLabel);
            PrivacyPolicyLabel = FindViewById<TextView>(Resource.Id.privacyPolicyLabel);

            BiometricsHeader = FindViewById<TextView>(Resource.Id.biometricsHeader);
            BiometricsText = FindViewById<TextView>(Resource.Id.biometricsText);
            BiometricsImage = FindViewById<ImageView>(Resource.Id.biometricsImage);

            // The click handler is attached only when biometrics are available; otherwise the
            // image, text and header are all set to Gone.
            if (ViewModel.IsBiometricsAvailable)
            {
                BiometricsImage.Click += (sender, e) =>
                {
                    loginViewModel.HandleBiometricsClick();
                };
            }
            else
            {
                BiometricsImage.Visibility = ViewStates.Gone;
                BiometricsText.Visibility = ViewStates.Gone;
                BiometricsHeader.Visibility = ViewStates.Gone;
            }

            // The username is set even when the biometric views are hidden.
            BiometricsText.Text = ViewModel.AuthUsername;

            VersionLabel.Text = "Version " + Settings.ANDROID_APP_VERSION_LABEL;

            // When Isloading turns true, the IsVisible setter hides the keyboard and shows the
            // wait message; when false, it hides the overlay. This binding is applied before
            // AuthenticateAsync, so loading changes raised during authentication reach the screen.
            this.CreateBinding<LoginView>(this).For(t => t.IsVisible).To<LoginViewModel>(vm => vm.Isloading).Apply();

            FooterText.Text = "© 2020 Peldevia, Inc. Proprietary & Confidential";

            // The underline span covers the whole text: start 0 to end 14, the length of "Privacy
            // Policy".
            string rawText = "Privacy Policy";
            var text = new SpannableStringBuilder(rawText);
            int start = 0;
            int end = rawText.Length;

            UnderlineSpan underlineSpan = new UnderlineSpan();
            text.SetSpan(underlineSpan, start, end, SpanTypes.InclusiveInclusive);
            PrivacyPolicyLabel.SetText(text, TextView.BufferType.Spannable);

            PrivacyPolicyLabel.Click += PrivacyPolicyLabel_Click;

            // Started as the final step of OnCreate and not awaited, so OnCreate returns while
            // authentication continues.
            loginViewModel.AuthenticateAsync();
        }

        /// <summary>
        /// An async void handler fits the Click event signature; the link opens in the system's
        /// preferred browser.
        /// </summary>
        private async void PrivacyPolicyLabel_Click(object sender, EventArgs e)
        {
            var uri = new Uri("https://www.company.example/archives/privacy-policy/");
            await Xamarin.Essentials.Browser.OpenAsync(uri, Xamarin.Essentials.BrowserLaunchMode.SystemPreferred);
        }

        int LogoClickCount = 0;

        public string UserName { get; set; }
        public string Password { get; set; }

        public bool IsVisible
        {
            get
            {
                // Visibility is read from the base class's loading state, not stored here.
                return IsLoadingVisible();
            }
            set
            {
                if (value)
                {
                    hideSoftKeyBoard();
                    ShowLoading("Please wait while we're verifying your account.");
                }
                else
                {
                    HideLoading();
                }
            }
        }

        TextView NotifificationView, FooterText, VersionLabel, PrivacyPolicyLabel, BiometricsHeader, BiometricsText;
        ImageView ImageLogo, BiometricsImage;

        public override void OnBackPressed()
        {
            // The task moves to the background, so the login activity stays alive and Back cannot
            // return to an earlier screen.
            this.MoveTaskToBack(true);
        }

        protected override int LayoutResource => Resource.Layout.login_screen;

        /// <summary>
        /// A shorthand for ViewModel, used for the biometric click and the authentication call.
        /// </summary>
        private LoginViewModel loginViewModel => ViewModel;
    }
}

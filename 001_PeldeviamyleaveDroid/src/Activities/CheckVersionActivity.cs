/*
 * Shows the version-check screen. Its header, message and button label are bound from
 * CheckVersionViewModel, and so is a numeric command that picks the image and the button's action.
 * Command 1 opens the app's store page and command 2 opens a web version; any other value leaves
 * the button without a handler. The privacy policy label is underlined and opens a page in the
 * browser, and Back moves the whole task to the background instead of leaving the screen.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.ViewModels;
using Peldevia.myleave.Droid.Services;
using Peldevia.myleave.SharedLib;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Models.LocData;
using Peldevia.myleave.SharedLib.ViewModels;
using Xamarin.Essentials;

namespace Peldevia.myleave.Droid.Activities
{
    [MvxViewFor(typeof(CheckVersionViewModel))]
    [Activity(Label = "CheckVersionActivity")]
    public class CheckVersionActivity : BaseActivity<CheckVersionViewModel>
    {
        /// <summary>
        /// View references looked up once in OnCreate and used by the bindings and click wiring.
        /// </summary>
        TextView FooterText;
        TextView VersionLabel;
        TextView PrivacyPolicyLabel;
        TextView CheckVersionMessage;
        TextView CheckVersionHeaderText;
        Button CheckVersionButton;
        ImageView CheckVersionImage;

        /// <summary>
        /// Bound one way from the view model: 1 means update, 2 means web access, and anything else
        /// wires no action.
        /// </summary>
        public int CheckVersionCommand { get; set; }
        protected override int LayoutResource => Resource.Layout.CheckVersion;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            SetContentView(Resource.Layout.CheckVersion);

            FooterText = FindViewById<TextView>(Resource.Id.txtFooter);
            VersionLabel = FindViewById<TextView>(Resource.Id.VersionLabel);
            PrivacyPolicyLabel = FindViewById<TextView>(Resource.Id.PrivacyPolicyLabel);
            CheckVersionHeaderText = FindViewById<TextView>(Resource.Id.CheckVersionHeaderText);
            CheckVersionMessage = FindViewById<TextView>(Resource.Id.CheckVersionMessage);
            CheckVersionButton = FindViewById<Button>(Resource.Id.CheckVersionBtn);
            CheckVersionImage = FindViewById<ImageView>(Resource.Id.CheckVersionImage);

            VersionLabel.Text = "Version " + Settings.ANDROID_APP_VERSION_LABEL;

            // This binding must be applied before AssignCommandToButton reads the value at the end
            // of OnCreate; later changes to the view model value do not rewire the button.
            this.CreateBinding(this)
                .For(w => w.CheckVersionCommand)
                .To((CheckVersionViewModel vm) => vm.CheckVersionButtonCommand)
                .Apply();

            this.CreateBinding(CheckVersionHeaderText)
                .To((CheckVersionViewModel vm) => vm.CheckVersionHeaderText)
                .Apply();

            this.CreateBinding(CheckVersionMessage)
                .To((CheckVersionViewModel vm) => vm.CheckVersionMessage)
                .Apply();

            // For("Text") targets the button caption rather than its default binding property.
            this.CreateBinding(CheckVersionButton)
                .For("Text")
                .To((CheckVersionViewModel vm) => vm.CheckVersionButtonLabel)
                .Apply();

            FooterText.Text = "© 2020 Peldevia, Inc. Proprietary & Confidential";

            // Make Privacy policy Underlined and Clickable
            String privacyPolicyText = "Privacy Policy";
            SpannableStringBuilder str = new SpannableStringBuilder(privacyPolicyText);
            // Underlines the whole label, characters 0 to 14 of "Privacy Policy".
            str.SetSpan(new UnderlineSpan(), 0, privacyPolicyText.Length, SpanTypes.InclusiveInclusive);
            PrivacyPolicyLabel.SetText(str, TextView.BufferType.Spannable);
            PrivacyPolicyLabel.Click += PrivacyPolicyLabel_Click;

            // Runs once, after the command binding has filled CheckVersionCommand.
            AssignCommandToButton();
        }

        /// <summary>
        /// Sets both the image and the click handler from the same command value, so the picture
        /// always matches the action.
        /// </summary>
        private void AssignCommandToButton()
        {
            switch (CheckVersionCommand)
            {
                case 1: //update app
                    CheckVersionImage.SetImageResource(Resource.Drawable.update_app);
                    CheckVersionButton.Click += UpdateApp_Click;
                    break;
                case 2: //access from web
                    CheckVersionImage.SetImageResource(Resource.Drawable.web_version);
                    CheckVersionButton.Click += WebVersion_Click;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// SystemPreferred lets the platform choose how to show the store page, while
        /// WebVersion_Click forces an external browser.
        /// </summary>
        private async void UpdateApp_Click(object sender, EventArgs e)
        {
            var uri = new System.Uri("https://play.google.com/store/apps/details?id=com.Peldevia.MyLeave&hl=en_US");
            await Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
        }
        private async void WebVersion_Click(object sender, EventArgs e)
        {
            var uri = new System.Uri("https://webportal.example/myleave");
            await Browser.OpenAsync(uri, BrowserLaunchMode.External);
        }
        private async void PrivacyPolicyLabel_Click(object sender, EventArgs e)
        {
            var uri = new System.Uri("https://policy.example/archives/privacy-policy/");
            await Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
        }

        /// <summary>
        /// Base is not called, so the activity is never finished here; the user cannot go back past
        /// this screen.
        /// </summary>
        public override void OnBackPressed()
        {
            MoveTaskToBack(true);
        }

    }
}

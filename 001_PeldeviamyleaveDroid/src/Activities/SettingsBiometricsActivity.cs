/*
 * Settings screen that turns biometric login on and off. The switch starts from
 * IsBiometricsEnabled, and turning it on calls AuthenticateAsync on the view model, while its
 * checked state is also bound to ToggleChecked. The lower help text is built as a spannable string
 * in which two phrases are drawn black in normal style. Home closes the screen.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using MvvmCross.Binding.BindingContext;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.ViewModels;

namespace Peldevia.myleave.Droid.Activities
{
    [Activity(Label = "Settings Biometrics", LaunchMode = Android.Content.PM.LaunchMode.SingleTop, Icon = "@drawable/ic_nav_item")]
    public class SettingsBiometricsActivity : BaseActivity<SettingsBiometricsViewModel>
    {
        SwitchCompat swtEnableBiometrics;
        TextView lblHelpSection;
        TextView lblLowerHelpSection;
        /// <summary>
        /// Meant to stop the change handler from acting during setup; it is already false when the
        /// handler is attached.
        /// </summary>
        public bool firstLoading = true;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            setupToolBar(); // new toolbar design
            lblHelpSection = FindViewById<TextView>(Resource.Id.lblHelpSection);
            lblHelpSection.Text = "Toggle to enable/disable Biometrics Log in feature.";
            swtEnableBiometrics = FindViewById<SwitchCompat>(Resource.Id.swtEnableBiometrics);


            lblLowerHelpSection = FindViewById<TextView>(Resource.Id.lblLowerHelpSection);
            // The phrases highlighted below must appear in this text word for word, including the
            // curly apostrophe, or IndexOf finds nothing.
            string strLowerHelpSection = "When you log in to your account(s) using your Biometrics, you don’t need to tell us your password." +
                "\r\n\r\nKeep in mind, sharing your device with anyone who has saved Biometrics data or knows your passcode gives that person " +
                "access to your account(s). We don’t recommend using Biometrics log in if you share your device.\r\n\r\nTurn off Biometrics log in " +
                "anytime from here.";
            SpannableStringBuilder strModal = new SpannableStringBuilder(strLowerHelpSection);

            string strSection1 = "sharing your device";
            // Gives -1 if the phrase is missing, and SetSpan then throws for the negative start;
            // "sharing your device" has 19 characters, so the span runs from idx1 to idx1 + 19.
            int idx1 = strLowerHelpSection.IndexOf(strSection1);
            int idx1End = idx1 + strSection1.Length;


            // Normal style plus black colour set the phrase apart from the surrounding text's
            // styling.
            StyleSpan normalStyle = new StyleSpan(Android.Graphics.TypefaceStyle.Normal);
            strModal.SetSpan(normalStyle, idx1, idx1End, SpanTypes.InclusiveInclusive);
            strModal.SetSpan(new ForegroundColorSpan(Android.Graphics.Color.Black), idx1, idx1End, SpanTypes.InclusiveInclusive);

            string strSection2 = "We don’t recommend using Biometrics log in if you share your device.";
            int idx2 = strLowerHelpSection.IndexOf(strSection2);
            int idx2End = idx2 + strSection2.Length;

            StyleSpan normalStyle2 = new StyleSpan(Android.Graphics.TypefaceStyle.Normal);
            strModal.SetSpan(normalStyle2, idx2, idx2End, SpanTypes.InclusiveInclusive);
            strModal.SetSpan(new ForegroundColorSpan(Android.Graphics.Color.Black), idx2, idx2End, SpanTypes.InclusiveInclusive);
            lblLowerHelpSection.SetText(strModal, TextView.BufferType.Spannable);

            swtEnableBiometrics = FindViewById<SwitchCompat>(Resource.Id.swtEnableBiometrics);
            // The initial state is set before the handler is attached, so it does not start
            // authentication.
            swtEnableBiometrics.Checked = ViewModel.IsBiometricsEnabled;
            firstLoading = false;
            // Only switching on does anything here; switching off relies on the ToggleChecked
            // binding.
            swtEnableBiometrics.CheckedChange += (sender, e) =>
            {
                if (!firstLoading)
                {
                    SwitchCompat swt = (SwitchCompat)sender;
                    if (swt.Checked)
                    {
                        // The returned task is not awaited, so the handler returns before
                        // authentication ends.
                        ViewModel.AuthenticateAsync(swt.Checked);
                    }
                }
            };

            // Because firstLoading is already false, a checked value pushed by this binding also
            // fires the handler above and can start authentication.
            this.CreateBinding(this.swtEnableBiometrics)
                .For("Checked")
                .To((SettingsBiometricsViewModel vm) => vm.ToggleChecked)
                .Apply();
        }


        protected override int LayoutResource
        {
            get { return Resource.Layout.SettingsBiometrics; }
        }

        private void setupToolBar()
        {
            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.baseline_arrow_back_white_24dp);
        }

        /// <summary>
        /// The toolbar's up button finishes the activity; other items fall through to the base
        /// handler.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    Finish();
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}

/*
 * Hosts the first registration step: a hire-date field that opens a date picker when it gains
 * focus, plus a loading overlay bound to the view model's Isloading flag. The picked date is
 * written into the field as a short date string, and writing it triggers the picker's dismissal.
 * Pressing back sends the whole task to the background instead of closing the screen.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using Peldevia.myleave.Droid.Fragments;
using Peldevia.myleave.SharedLib.ViewModels;

namespace Peldevia.myleave.Droid.Activities
{
    [Activity(Label = "My Leave"
        , LaunchMode = LaunchMode.SingleInstance
        , Icon = "@drawable/ic_launcher")]
    public class RegisterStepOneActivity : BaseActivity<RegisterStepOneViewModel>
    {
        private TextView _dateDisplay;
        private Button _dateSelectionButton;

        /// <summary>
        /// True hides the keyboard and then shows the loading message; false hides the loading
        /// display.
        /// </summary>
        public bool IsVisible
        {
            get { return IsLoadingVisible(); }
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

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.RegisterStepOneLayout);

            RequestedOrientation = ScreenOrientation.Portrait;

            // Looked up as an EditText but held in a TextView field; only its text, colour, focus
            // state and events are used.
            _dateDisplay = FindViewById<EditText>(Resource.Id.txtAccountHireDate);

            this.CreateBinding(this).For(p => p.IsVisible).To(vm => vm.Isloading).Apply();


            // FocusChange fires on both gaining and losing focus, so the handler checks IsFocused
            // and opens the picker only when focus is gained.
            _dateDisplay.FocusChange += DateSelect_OnClick;
            _dateDisplay.SetTextColor(Color.Black);
        }

        protected override int LayoutResource => Resource.Layout.RegisterStepOneLayout;

        private void DateSelect_OnClick(object sender, EventArgs eventArgs)
        {
            if (_dateDisplay.IsFocused)
            {
                var frag = LongDatePickerFragment.NewInstance(delegate (DateTime time)
                {
                    // ToShortDateString follows the current culture's short date pattern, so the
                    // field's text format depends on the device locale.
                    _dateDisplay.Text = time.ToShortDateString();
                });
                // Writing the chosen date fires this handler, which dismisses the picker and then
                // removes itself.
                EventHandler<Android.Text.TextChangedEventArgs> dismiss = null;
                dismiss = (se, ev) => {
                    _dateDisplay.TextChanged -= dismiss;
                    frag.Dismiss();
                };
                _dateDisplay.TextChanged += dismiss;
                frag.Show(FragmentManager, LongDatePickerFragment.TAG);
            }

        }

        /// <summary>
        /// Back moves the whole task to the background rather than finishing this activity.
        /// </summary>
        public override void OnBackPressed() { MoveTaskToBack(true); }
    }
}

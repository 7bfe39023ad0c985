/*
 * Shows the second registration step: security question, work and secondary email, password
 * confirmation and an optional biometrics switch. OnCreate looks up the views, wires local
 * handlers and binds the fields to RegisterStepTwoViewModel. Some bindings target properties of
 * the activity itself, IsVisible, SecurityQuestionsDrpdnTmpData and IsValidUID, whose setters turn
 * view-model changes into UI work: showing the loading overlay, filling the spinner or swapping
 * the email field's status icon. Choosing a spinner item copies the question text into an edit
 * field whose Text is bound back to the view model.
 */
using System;
using Android.App;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platforms.Android.Binding.Views;
using Peldevia.myleave.SharedLib.ViewModels;
using SharedLib;
using MvvmCross.Binding.BindingContext;
using Android.Widget;
using Android.OS;
using MvvmCross.Platforms.Android.Views;
using Android.Content;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Graphics;

namespace Peldevia.myleave.Droid.Activities
{
    [Activity(Label = "RegisterStepTwoActivity")]
    public class RegisterStepTwoActivity : BaseActivity<RegisterStepTwoViewModel>
    {
        MvxSpinner SecurityQuestionsDrpdn;
        Button RegisterStepTwoBtn;
        Button CancelBtn;
        Button btnFakeCheckEmail;
        EditText SecurityQuestionSelected;
        EditText WorkEmail;
        TextView WorkEmailReadOnly;
        TextView lbWorkEmailDescription;
        LinearLayout WorkEmailReadOnlyLayout;
        EditText SecondaryEmail;
        /// <summary>
        /// Target of the loading binding: true shows the overlay with a fixed message and false
        /// hides it, and reading it asks the base class whether the overlay is showing.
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
                    ShowLoading("Please wait while we're verifying your account.");
                }
                else
                {
                    HideLoading();
                }
            }
        }
        EditText QuestionAnswer;
        EditText Password;
        EditText RePassword;
        bool IsValidEmailOrUID = false;

        AndroidX.AppCompat.Widget.SwitchCompat swtEnableBiometrics;
        TextView lbBiometricsDescription;
        private LinearLayout SectionBiometrics;

        string[] securityQuestionsDrpdnTmpData;

        /// <summary>
        /// Bound to the view model's ListOfQuestions; each new array is pushed straight into the
        /// spinner through SetSecurityQuestionsDrpdn.
        /// </summary>
        public string[] SecurityQuestionsDrpdnTmpData
        {
            get
            {
                return securityQuestionsDrpdnTmpData;
            }
            set
            {
                securityQuestionsDrpdnTmpData = value;
                SetSecurityQuestionsDrpdn();
            }
        }

        /// <summary>
        /// Bound from the view model; besides storing the flag, the setter puts a green check or an
        /// exclamation mark at the end of the work email field.
        /// </summary>
        public bool IsValidUID
        {
            get
            {
                return IsValidEmailOrUID;
            }
            set
            {
                if (!value)
                {
                    IsValidEmailOrUID = false;
                    WorkEmail.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, Resource.Drawable.exclamation_mark, 0);
                }
                else
                {
                    IsValidEmailOrUID = true;
                    WorkEmail.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, Resource.Drawable.green_check_mark, 0);
                }
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.SetContentView(Resource.Layout.RegisterStepTwo);
            btnFakeCheckEmail = FindViewById<Button>(Resource.Id.RegisterStepTwo_btnFakeCheckEmail);
            SecurityQuestionsDrpdn = FindViewById<MvxSpinner>(Resource.Id.RegisterStepTwo_SecurityQuestionsDrpdn);
            RegisterStepTwoBtn = FindViewById<Button>(Resource.Id.RegisterStepTwo_Btn);
            CancelBtn = FindViewById<Button>(Resource.Id.RegisterStepTwo_CancelBtn);
            SecurityQuestionSelected = FindViewById<EditText>(Resource.Id.RegisterStepTwo_SecurityQuestionSelected);
            WorkEmail = FindViewById<EditText>(Resource.Id.RegisterStepTwo_WorkEmail);
            WorkEmailReadOnly = FindViewById<TextView>(Resource.Id.RegisterStepTwo_WorkEmailReadOnly);
            WorkEmailReadOnlyLayout = FindViewById<LinearLayout>(Resource.Id.RegisterStepTwo_WorkEmailReadOnlyLayout);
            lbWorkEmailDescription = FindViewById<TextView>(Resource.Id.RegisterStepTwo_WorkEmailDescription);
            SecondaryEmail = FindViewById<EditText>(Resource.Id.RegisterStepTwo_SecondaryEmail);
            QuestionAnswer = FindViewById<EditText>(Resource.Id.RegisterStepTwo_SecurityAnswer);
            Password = FindViewById<EditText>(Resource.Id.RegisterStepTwo_Password);
            RePassword = FindViewById<EditText>(Resource.Id.RegisterStepTwo_RePassword);

            SectionBiometrics = FindViewById<LinearLayout>(Resource.Id.RegisterStepTwo_SectionBiometrics);
            swtEnableBiometrics = FindViewById<AndroidX.AppCompat.Widget.SwitchCompat>(Resource.Id.RegisterStepTwo_swtEnableBiometrics);
            lbBiometricsDescription = FindViewById<TextView>(Resource.Id.RegisterStepTwo_lbBiometricsDescription);
            // Only switching on starts biometric authentication; switching off makes no call here.
            // The call is not awaited, so the handler returns before authentication finishes.
            swtEnableBiometrics.CheckedChange += (sender, e) =>
            {
                AndroidX.AppCompat.Widget.SwitchCompat toggle = (AndroidX.AppCompat.Widget.SwitchCompat)sender;
                if (toggle.Checked)
                {
                    ViewModel.AuthenticateAsync(toggle.Checked);
                }
            };

            // Hides the whole biometrics section when the view model reports biometrics
            // unavailable, so the switch cannot be used.
            if (!ViewModel.IsBiometricsAvailable)
                SectionBiometrics.Visibility = ViewStates.Gone;

            WorkEmail.Focusable = true;
            WorkEmail.FocusChange += (sender, e) =>
            {
            };

            // When the view model already supplies a work email, the editable field is hidden and
            // the address is shown read-only instead.
            if (!string.IsNullOrEmpty(ViewModel.WorkEMailReadOnly))
            {
                WorkEmail.Visibility = ViewStates.Gone;
                WorkEmailReadOnlyLayout.Visibility = ViewStates.Visible;
                WorkEmailReadOnly.Text = ViewModel.WorkEMailReadOnly;
            }


            // The selected question reaches the view model through the Text binding on
            // SecurityQuestionSelected rather than through the spinner itself.
            SecurityQuestionsDrpdn.ItemSelected += (sender, e) =>
            {
                // -1 is the position AdapterView reports when nothing is selected, so it is
                // skipped before indexing the array.
                if (e.Position > -1)
                {
                    SecurityQuestionSelected.Text = SecurityQuestionsDrpdnTmpData[e.Position];
                }
            };

            #region binding
            // Clicks on the register and cancel buttons run the view model's commands through
            // bindings instead of local handlers.
            var set = this.CreateBinding(RegisterStepTwoBtn);
            set.For("Click").To<RegisterStepTwoViewModel>(vm => vm.SaveUserCommand).Apply();

            var cancelBinding = this.CreateBinding(CancelBtn);
            cancelBinding.For("Click").To<RegisterStepTwoViewModel>(vm => vm.CancelCommand).Apply();

            var questionBinding = this.CreateBinding(SecurityQuestionSelected);
            questionBinding.For(v => v.Text).To<RegisterStepTwoViewModel>(vm => vm.SecurityQuestionSelected).Apply();

            //mail
            var mail = this.CreateBinding(WorkEmail);
            mail.For(v => v.Text).To<RegisterStepTwoViewModel>(vm => vm.WorkEMail).Apply();

            var mail2 = this.CreateBinding(WorkEmailReadOnly);
            mail2.For(v => v.Text).To<RegisterStepTwoViewModel>(vm => vm.WorkEMailReadOnly).Apply();


            var secondaryEmailBinding = this.CreateBinding(SecondaryEmail);
            secondaryEmailBinding.For(v => v.Text).To<RegisterStepTwoViewModel>(vm => vm.SecondaryEmail).Apply();

            var answerBinding = this.CreateBinding(QuestionAnswer);
            answerBinding.For(v => v.Text).To<RegisterStepTwoViewModel>(vm => vm.SecurityAnswer).Apply();

            var passwordBinding = this.CreateBinding(Password);
            passwordBinding.For(v => v.Text).To<RegisterStepTwoViewModel>(vm => vm.Password).Apply();

            var repeatbinding = this.CreateBinding(RePassword);
            repeatbinding.For(v => v.Text).To<RegisterStepTwoViewModel>(vm => vm.RePassword).Apply();

            //Spinner
            var questionsBinding = this.CreateBinding(this).For(v => v.SecurityQuestionsDrpdnTmpData).To((RegisterStepTwoViewModel vm) => vm.ListOfQuestions);
            questionsBinding.Apply();

            //Loading
            var loading = this.CreateBinding(this).For(v => v.IsVisible).To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.Isloading);
            loading.Apply();


            // Binds the view model's validity flag to the activity property whose setter chooses
            // the email field's icon.
            this.CreateBinding(this).For(v => v.IsValidUID).To<RegisterStepTwoViewModel>(vm => vm.IsValidUID).Apply();

            var swtBiometric = this.CreateBinding(swtEnableBiometrics).For(b => b.Checked).To<SettingsBiometricsViewModel>(vm => vm.ToggleChecked);
            swtBiometric.Apply();

            #endregion

            // Builds the description label with only the keyword in bold; IndexOf finds "Login ID"
            // at 28, so the bold span covers characters 28 to 36.
            string text = "(This email address is your Login ID)";
            string keyword = "Login ID";
            var sb = new SpannableStringBuilder(text);

            int start = text.IndexOf(keyword);
            int end = start + keyword.Length;
            StyleSpan boldSpan = new StyleSpan(TypefaceStyle.Bold);
            // InclusiveExclusive makes text typed at the span's start bold, but not text typed at
            // its end.
            sb.SetSpan(boldSpan, start, end, SpanTypes.InclusiveExclusive);

            lbWorkEmailDescription.SetText(sb, TextView.BufferType.Spannable);
        }

        protected override int LayoutResource => Resource.Layout.RegisterStepTwo;

        /// <summary>
        /// Moves the whole task to the background instead of closing this step, so Back does not
        /// return to the previous screen.
        /// </summary>
        public override void OnBackPressed()
        {
            MoveTaskToBack(true);
        }

        /// <summary>
        /// Replaces the spinner's items with the current array; called from the bound property's
        /// setter.
        /// </summary>
        public void SetSecurityQuestionsDrpdn()
        {
            SecurityQuestionsDrpdn.ItemsSource = SecurityQuestionsDrpdnTmpData;
        }

    }
}

/*
 * Drives a password recovery screen made of three card panels: one for entering an email, one for
 * a security question, and one for a final message. OnCreate looks up every view and binds fields
 * and buttons to the view model. Email, answer and user id flow to the view model, while the
 * question and final message flow back. The view model switches panels and the progress bar
 * through three bound boolean properties whose setters change view visibility. The panels only
 * move forward: the setters give no way to bring back a panel once it has been hidden.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.CardView.Widget;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using Peldevia.myleave.SharedLib.ViewModels;

namespace Peldevia.myleave.Droid.Activities
{
    [Activity(Label = "My Leave"
        , LaunchMode = LaunchMode.SingleInstance
        , Icon = "@drawable/ic_launcher")]
    public class PwdRecoveryActivity : BaseActivity<PwdRecoveryViewModel>
    {
        private EditText UserName;
        private Button SendVerificationBtn;
        private Button CancelBtn;

        private CardView MainViewRecovery;
        private CardView ViewAnswerQuestion;
        private CardView FinalViewMsgBox;
        private TextView Question;
        private EditText Answer;
        private EditText UserId;
        private TextView FinalMsg;

        private Button ValidateAnswerBtn;
        private Button CancelBtn2;
        private Button FinalMsgBtn;

        ProgressBar loader;

        /// <summary>
        /// Backs IsValidUserName and decides which prompt LabelInformation returns.
        /// </summary>
        private bool isValidUserName;

        /// <summary>
        /// Bound to the view model's Isloading. The getter counts both Gone and Invisible as
        /// hidden. The setter closes the soft keyboard before showing the loader, and hides the
        /// loader with Invisible, which keeps its layout space.
        /// </summary>
        public bool IsVisible
        {
            get { return loader.Visibility != ViewStates.Gone && loader.Visibility != ViewStates.Invisible; }
            set
            {
                if (value)
                {
                    hideSoftKeyBoard();
                    loader.Visibility = ViewStates.Visible;
                }
                else
                {
                    loader.Visibility = ViewStates.Invisible;
                }
            }
        }

        /// <summary>
        /// Bound to the view model's ShowQuestion; true swaps the email panel for the question
        /// panel.
        /// </summary>
        public bool ShowQuestion
        {
            get { return MainViewRecovery.Visibility == ViewStates.Visible; }
            set
            {
                // Only true acts; a false value leaves the panels as they are.
                if (value)
                {
                    MainViewRecovery.Visibility = ViewStates.Gone;
                    ViewAnswerQuestion.Visibility = ViewStates.Visible;
                }
            }
        }
        /// <summary>
        /// Bound to IsVisibleFinalMsg; true hides both earlier panels, so the final message shows
        /// alone whichever panel was up before.
        /// </summary>
        public bool ShowFinalMessage
        {
            get { return FinalViewMsgBox.Visibility == ViewStates.Visible; }
            set
            {
                if (value)
                {
                    MainViewRecovery.Visibility = ViewStates.Gone;
                    ViewAnswerQuestion.Visibility = ViewStates.Gone;
                    FinalViewMsgBox.Visibility = ViewStates.Visible;
                }
            }
        }

        public bool IsValidUserName
        {
            get { return isValidUserName; }
            set { isValidUserName = value; }
        }

        public string LabelInformation
        {
            // With isValidUserName false the prompt asks for the email address; once it is true,
            // the prompt asks for the security answer.
            get { return isValidUserName ? "Please answer the following security question." : "Please enter the email address associated with your login account."; }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RequestedOrientation = ScreenOrientation.Portrait;
            // All lookups run after base.OnCreate, because FindViewById finds these views only
            // once the content view is in place.
            loader = FindViewById<ProgressBar>(Resource.Id.isLoader);

            MainViewRecovery = FindViewById<CardView>(Resource.Id.MainViewRecovery);
            ViewAnswerQuestion = FindViewById<CardView>(Resource.Id.AnswerQuaestionBox);
            FinalViewMsgBox = FindViewById<CardView>(Resource.Id.FinalViewMsgBox);
            Question = FindViewById<TextView>(Resource.Id.Question);
            Answer = FindViewById<EditText>(Resource.Id.Answer);
            UserId = FindViewById<EditText>(Resource.Id.UserId);
            FinalMsg = FindViewById<TextView>(Resource.Id.FinalMsg);
            ValidateAnswerBtn = FindViewById<Button>(Resource.Id.ValidateAnswerBtn);
            CancelBtn2 = FindViewById<Button>(Resource.Id.CancelBtn2);
            FinalMsgBtn = FindViewById<Button>(Resource.Id.FinalMsgBtn);

            SendVerificationBtn = FindViewById<Button>(Resource.Id.btnSearchRecovery);

            UserName = FindViewById<EditText>(Resource.Id.txtRecoveryEmail);
            CancelBtn = FindViewById<Button>(Resource.Id.btnCancelRecovery);
            // Text bindings carry Email, Answer and UserId to the view model and show Question and
            // FinalMsg from it.
            this.CreateBinding(UserName).To(vm => vm.Email).Apply();
            this.CreateBinding(Answer).To(vm => vm.Answer).Apply();
            this.CreateBinding(Question).To(vm => vm.Question).Apply();
            this.CreateBinding(UserId).To(vm => vm.UserId).Apply();
            this.CreateBinding(FinalMsg).To(vm => vm.FinalMsg).Apply();
            this.CreateBinding(SendVerificationBtn).To(vm => vm.SearchAccount).Apply();
            this.CreateBinding(ValidateAnswerBtn).To(vm => vm.ValidateAnswer).Apply();
            // All three cancel-style buttons run the same CancelCommand.
            this.CreateBinding(CancelBtn2).To(vm => vm.CancelCommand).Apply();
            this.CreateBinding(CancelBtn).To(vm => vm.CancelCommand).Apply();
            this.CreateBinding(FinalMsgBtn).To(vm => vm.CancelCommand).Apply();

            // The activity binds to itself so that view model flags reach the visibility setters
            // above.
            this.CreateBinding(this).For(p => p.IsVisible).To(vm => vm.Isloading).Apply();
            this.CreateBinding(this).For(p => p.ShowQuestion).To(vm => vm.ShowQuestion).Apply();
            this.CreateBinding(this).For(p => p.ShowFinalMessage).To(vm => vm.IsVisibleFinalMsg).Apply();
        }

        protected override int LayoutResource => Resource.Layout.PwdRecoveryLayout;

        protected void hideSoftKeyBoard()
        {
            InputMethodManager imm = (InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService);
            // Hiding is asked for only while an editor is taking input and a view has focus to
            // supply the window token.
            if (imm.IsAcceptingText && CurrentFocus != null)
            {
                // NotAlways skips hiding a keyboard that was shown with the forced flag.
                imm.HideSoftInputFromWindow(CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
            }
        }

    }


}

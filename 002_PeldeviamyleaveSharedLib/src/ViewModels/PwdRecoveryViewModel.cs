/*
 * Recovers a forgotten password in two steps, with the state of both steps kept in bound
 * properties. SearchAccount checks connectivity, validates the view model and sends the Email.
 * From the reply it stores the security Question and the UserId, and sets ShowQuestion.
 * ValidateAnswer then sends that UserId with the typed Answer, and the server's verdict is shown
 * through FinalMsg and IsVisibleFinalMsg. The answer step parses UserId as an integer, so it
 * depends on the search step having stored one first. Isloading brackets each request, and it is
 * reset on every early return.
 */
using System;
using System.Windows.Input;
using MvvmCross.Commands;
using MvvmCross.Plugin.Validation;
using Peldevia.myleave.SharedLib.Functions;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Services;
using Xamarin.Essentials;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    /// <summary>
    /// Password-recovery view model; the form's visible state is switched by the Is* and Show*
    /// flags.
    /// </summary>
    public class PwdRecoveryViewModel : BaseViewModel
    {
        private readonly IService httpService;
        private IMvxPeldeviaToastService toastService;
        private IValidator validator;

        public PwdRecoveryViewModel(IService HttpService, Cheesebaron.MvxPlugins.Connectivity.IConnectivity DeviceConnectivity, Cheesebaron.MvxPlugins.DeviceInfo.IDeviceInfo DeviceInfo, IValidator Validator, IMvxPeldeviaToastService ToastService ) : base(HttpService, DeviceConnectivity, DeviceInfo)
        {
            httpService = HttpService;
            toastService = ToastService;
            validator = Validator;
            // Starts idle and error-free, so no error message shows until a check fails.
            Isloading = false;
            WithoutError = true;
        }
        public override void Start()
        {
            base.Start();
        }

        private MvxCommand _searchAccount;
        public ICommand SearchAccount => _searchAccount ?? (_searchAccount = new MvxCommand(ExectuteSearchAccount));

        private async void ExectuteSearchAccount()
        {
            Isloading = true;
            Error = string.Empty;
            // WithoutError is set before Error, so the Error setter shows the message.
            if (!IsConnected)
            {
                WithoutError = false;
                Error = "No network available. Please check your network!";
                base.RaisePropertyChanged(() => Error);
                Isloading = false;
                return;
            }

            // Validates the whole view model; the Required attribute on Email makes an empty email
            // fail here.
            var errors = validator.Validate(this);

            if (!errors.IsValid)
            {
                toastService.DisplayErrors(errors);

                Isloading = false;

                return;
            }

            UserPasswordRecoveryQuestion request = new UserPasswordRecoveryQuestion();
            request.Email = Email;

            // A second connectivity check from the base class. It stops the request without
            // setting Error here.
            if (!IsNetWorkAvailable())
            {
                Isloading = false;
                return;
            }

            var response = this.httpService.GetUserSecurtyQuestion(request);
            await response;


            if (response.IsCompleted)
            {
                CheckSessionExpiration();
                Isloading = false;
                // Awaiting the already completed task again returns the same reply and does not
                // repeat the call.
                if (!(await response).IsbValidUID)
                {

                     // The server's message may contain HTML; it is turned into plain text before
                     // display.
                     FinalMsg = Functions.functions.ReplaceHTMLWithText((await response).Message);

                     IsVisibleFinalMsg = true;
                     WithoutError = false;

                     Isloading = false;
                     return;
                }



                
                Question = (await response).Question;



               

                // The numeric id is kept as a string for binding and parsed back in the answer
                // step.
                UserId = (await response).UserId.ToString();

                IsVisiblequestion = true;
                WithoutError = true;

                Isloading = false;

                // Switches the view to the question and answer part of the form.
                ShowQuestion = true;

            }
        }

        private async void GetAnswerValidation()
        {
            Isloading = true;
            Error = string.Empty;
            if (!IsConnected)
            {
                WithoutError = false;
                Error = "No network available. Please check your network!";
                base.RaisePropertyChanged(() => Error);
                Isloading = false;
                return;
            }

            // The same whole-object validation runs, so Email must still be filled in when the
            // answer is submitted.
            var errors = validator.Validate(this);

            if (!errors.IsValid)
            {
                toastService.DisplayErrors(errors);

                Isloading = false;

                return;
            }

            UserPasswordRecoveryAnswer request = new UserPasswordRecoveryAnswer();
            // Throws on a UserId that is not a valid integer, so SearchAccount must have succeeded
            // first.
            request.UserId = int.Parse(UserId);
            request.Answer = Answer;

            if (!IsNetWorkAvailable())
            {
                Isloading = false;
                return;
            }

            var response = this.httpService.VerifyUserAnswerSecurityQuestion(request);
            await response;


            if (response.IsCompleted)
            {
                CheckSessionExpiration();
                Isloading = false;


                // A null reply shows the "connection interrupted" message instead of a verdict.
                if (response.Result != null)
                {
                    // An invalid answer shows the server's own error text. A valid one shows a
                    // fixed message saying that reset instructions were emailed.
                    if (!(await response).IsValidAnswer)
                    {
                        FinalMsg = (await response).ErrorMessage;
                        IsVisibleFinalMsg = true;
                    }


                    if ((await response).IsValidAnswer)
                    {
                        FinalMsg = "Your password reset request has been successfully processed. Instructions to reset your password are sent to your email. Please follow the instructions to reset your password.";
                        IsVisibleFinalMsg = true;
                    }
                }
                else
                {
                    FinalMsg = "Connection was interrupted. Please try again.";
                    IsVisibleFinalMsg = true;
                }


            }
        }


        private MvxCommand _getUserQuestion;
        public ICommand GetUserQuestion => _getUserQuestion ?? (_getUserQuestion = new MvxCommand(ExecuteGetUserQuestion));

        private async void ExecuteGetUserQuestion()
        {
            
        }


        private MvxCommand _validAnswer;
        /// <summary>
        /// Bound to the answer step; it runs GetAnswerValidation.
        /// </summary>
        public ICommand ValidateAnswer => _validAnswer ?? (_validAnswer = new MvxCommand(GetAnswerValidation));


        private string _email;
        /// <summary>
        /// Checked by the validator in both steps; the text is what the toast shows when the field
        /// is empty.
        /// </summary>
        [Required("Please enter your Email Address.")]
        public string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                base.RaisePropertyChanged(() => Email);
            }
        }




        private string _userId;
        public string UserId
        {
            get { return _userId; }
            set
            {
                _userId = value;
                base.RaisePropertyChanged(() => UserId);
            }
        }


        private string _error;
        public string Error
        {
            get { return _error; }
            set
            {

                base.RaisePropertyChanged(() => Error);
                SetProperty(ref _error, value, nameof(Error));

                // ShowErrorMessage runs only if WithoutError is already false when Error is
                // assigned, so callers set WithoutError first; clearing Error shows nothing.
                if(WithoutError == false && !string.IsNullOrEmpty(Error))
                        ShowErrorMessage(Error,null);
            }
        }

        private string _finalMsg;
        public string FinalMsg
        {
            get { return _finalMsg; }
            set
            {
                _finalMsg = value;
                base.RaisePropertyChanged(() => FinalMsg);
            }
        }


        /// <summary>
        /// False marks an error state; the Error setter only shows messages while this is false.
        /// </summary>
        private bool _WithoutError;
        public bool WithoutError
        {
            get { return _WithoutError; }
            set { SetProperty(ref _WithoutError, value); }
        }

        private string _question;
        public string Question
        {
            get { return _question; }
            set
            {
                _question = value;
                base.RaisePropertyChanged(() => Question);
            }
        }
        private bool _isVisiblequestion;
        public bool IsVisiblequestion
        {
            get { return _isVisiblequestion; }
            set
            {
                _isVisiblequestion = value;
                base.RaisePropertyChanged(() => IsVisiblequestion);
            }
        }


        private bool _isVisibleFinalMsg;
        public bool IsVisibleFinalMsg
        {
            get { return _isVisibleFinalMsg; }
            set
            {
                _isVisibleFinalMsg = value;
                base.RaisePropertyChanged(() => IsVisibleFinalMsg);
            }
        }

        private string _answer;
        public string Answer
        {
            get { return _answer; }
            set
            {
                _answer = value;
                base.RaisePropertyChanged(() => Answer);
            }
        }


        private bool _showQuestion;
        public bool ShowQuestion
        {
            get { return _showQuestion; }
            set
            {
                _showQuestion = value;
                base.RaisePropertyChanged(() => ShowQuestion);
            }
        }



        /// <summary>
        /// Builds a new command on every read; running it opens another PwdRecoveryViewModel.
        /// </summary>
        public IMvxCommand PopModalCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    ShowViewModel<PwdRecoveryViewModel>();
                });
              
            }
        }


        /// <summary>
        /// Navigates to the login screen.
        /// </summary>
        public IMvxCommand GotoNomModalCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    ShowViewModel<LoginViewModel>();
                });

            }
        }

        private bool _isNotBusy;

        public bool IsNotBusy
        {
            get { return _isNotBusy; }
            set { SetProperty(ref _isNotBusy, value); }
        }

        private bool _isSoftKeyShowed;
        public bool IsSoftKeyShowed
        {
            get { return _isSoftKeyShowed; }
            set { SetProperty(ref _isSoftKeyShowed, value); }
        }

        private bool _isSoftKeyHide;
        public bool IsSoftKeyHide
        {
            get { return _isSoftKeyHide; }
            set { SetProperty(ref _isSoftKeyHide, value); }
        }


        private bool _showIntro;
        public bool ShowIntro
        {
            get { return _showIntro; }
            set { SetProperty(ref _showIntro, value); }
        }

        private string _info;
        public string Info
        {
            get { return _info; }
            set { SetProperty(ref _info, value); }
        }

        /// <summary>
        /// Closes this view model; CancelCommand does the same.
        /// </summary>
        public IMvxCommand CloseCommand 
        {
            get
            {
                return (new MvxCommand(() =>
                {
                    Close(this);
                }));
            }
        }

        public IMvxCommand CancelCommand
        {
            get
            {
                return (new MvxCommand(() =>
                {
                    Close(this);
                }));
            }
        }
    }
}

/*
 * Runs the second registration screen, where a verified employee picks a login email, an optional
 * secondary email, a security question and answer, and a password. Start loads the password policy
 * for the client and employer that step one stored in Settings.RegistrationSession and shows its
 * lines as a message. It then fetches the security questions into DictionaryOfQuestion (id to
 * text) and ListOfQuestions (texts for the picker). SaveUserCommand validates the form, sends a
 * SecureUser built from it and from the stored session, and keeps the returned session in
 * Settings.oSession. On a single-employee login it marks the user logged in and may store
 * encrypted biometric credentials, which depends on ToggleChecked, a value that AuthenticateAsync
 * only turns on after a successful fingerprint check.
 */
using Cheesebaron.MvxPlugins.Connectivity;
using Cheesebaron.MvxPlugins.DeviceInfo;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Validation;
using Peldevia.myleave.SharedLib.Functions;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Services;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Peldevia.myleave.SharedLib.ViewModels
{

    public class RegisterStepTwoViewModel : BaseViewModel
    {


        /// <summary>
        /// Also handed to the base class; this copy serves the policy, question, availability and
        /// save calls.
        /// </summary>
        private readonly IService _httpService;
        public EmployeeSessionRegistration UserRegistrationState;
        private IMvxPeldeviaToastService toastService;
        public event EventHandler UpdateViewClientHandler;
        public const string ErrorMessagePropertyName = "Error";
        private IValidator validator;
        public bool IsSavesUser;
        private String[] _listOfQuestions;
        private bool _isLoading;
        private bool _isNotBusy;
        private bool _isSoftKeyShowed;
        private bool _isSoftKeyHide;
        private bool _showIntro;
        private string _WorkEmail;
        private string _WorkEmailReadOnly;
        private string _SecondaryEmail;
        private string _SecurityQuestionSelected;
        private string _SecurityAnswer;
        private string _password;
        private string _repassword;
        private MvxCommand _saveUserCommand;
        private MvxCommand _checkEmailValidity;
        private bool _saveUserButtonEnabled;
        private bool _isValidUID;
        private string _listOfQuestionStr;
        private Boolean _ToggleChecked;
        /// <summary>
        /// Replaced on each biometric prompt with a source that cancels itself after 10 seconds.
        /// </summary>
        private CancellationTokenSource _cancel;
        /// <summary>
        /// Maps question id to question text. DoSaveUser finds the id by matching the selected text
        /// against the values.
        /// </summary>
        public Dictionary<int, string> DictionaryOfQuestion { get; set; }
        public String[] ListOfQuestions
        {
            get
            {
                return this._listOfQuestions;

            }
            set
            {
                RaisePropertyChanged(() => ListOfQuestions);
                _listOfQuestions = value;
            }
        }

        /// <summary>
        /// Policy and question loading start once the screen exists (Start), so the policy message
        /// shows on it, and read Settings.RegistrationSession, so step one must have stored the
        /// session before navigating here.
        /// </summary>
        public RegisterStepTwoViewModel( IService HttpService, IConnectivity DeviceConnectivity, IDeviceInfo DeviceInfo, IValidator Validator, IMvxPeldeviaToastService ToastService) : base(HttpService, DeviceConnectivity, DeviceInfo)
        {

            this._httpService = HttpService;
            this.toastService = ToastService;
            this.validator = Validator;
            this.DictionaryOfQuestion = new Dictionary<int, string>();
            this.ListOfQuestions = new String[] { };
            this.ListOfQuestionStr = "0,0";
            // Starts in the loading state; GetSecurityQuestion switches it off once the question
            // request completes.
            Isloading = true;
        }



        /// <summary>
        /// Expects the NavigationDataString that step one passes, holding the work email. An empty
        /// text leaves both email fields unset. Any other value fills the editable field and its
        /// read-only copy with the same text.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();
            var navigationData = (NavigationDataString)_parameters;
            if (navigationData.text != "")
            {
                WorkEMail = navigationData.text;
                WorkEMailReadOnly = navigationData.text;
            }
        }
        /// <summary>
        /// The screen is active by now, so the policy message can show; the question list is
        /// requested only after the policy reply has been handled.
        /// </summary>
        public override void Start()
        {

            base.Start();
            GetSecuriyPolicies();
        }

        /// <summary>
        /// Any assignment, true or false, also forces IsNotBusy to true and hides the intro.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return this._isLoading;
            }
            set
            {
                SetProperty(ref this._isLoading, value, IsLoadingPropertyName);
                IsNotBusy = true;
                ShowIntro = false;
            }
        }

        public bool IsNotBusy
        {
            get
            {
                return this._isNotBusy;
            }

            set
            {
                SetProperty(ref this._isNotBusy, value, "IsNotBusy");
            }
        }

        public bool IsSoftKeyShowed
        {
            get
            {
                return this._isSoftKeyShowed;
            }
            set
            {
                SetProperty(ref this._isSoftKeyShowed, value, "IsSoftKeyShowed");
            }
        }

        public bool IsSoftKeyHide
        {
            get
            {
                return this._isSoftKeyHide;
            }
            set
            {
                SetProperty(ref this._isSoftKeyHide, value, "IsSoftKeyHide");
            }
        }

        public bool ShowIntro
        {
            get
            {
                return this._showIntro;
            }

            set
            {
                SetProperty(ref this._showIntro, value, "ShowIntro");
            }
        }

        private async void NextNavigation()
        {
            ShowViewModel<RegisterStepTwoViewModel>();
        }

        /// <summary>
        /// The Required attributes on this and the following properties are the rules the validator
        /// applies in DoSaveUser.
        /// </summary>
        [Required("Please enter a valid email address for login ID.")]
        public String WorkEMail
        {
            get { return _WorkEmail; }
            set
            {
                _WorkEmail = value;
                RaisePropertyChanged(() => WorkEMail);
            }
        }

        /// <summary>
        /// Set only in Initialize, so it keeps the email that step one supplied even if the user
        /// edits WorkEMail.
        /// </summary>
        public String WorkEMailReadOnly
        {
            get { return _WorkEmailReadOnly; }
            set
            {
                _WorkEmailReadOnly = value;
                RaisePropertyChanged(() => WorkEMailReadOnly);
            }
        }
        public String SecondaryEmail
        {
            get { return _SecondaryEmail; }
            set
            {
                _SecondaryEmail = value;
                RaisePropertyChanged(() => SecondaryEmail);
            }
        }

        [Required("Please select a security question.")]
        public String SecurityQuestionSelected
        {
            get { return _SecurityQuestionSelected; }
            set
            {
                _SecurityQuestionSelected = value;
                RaisePropertyChanged(() => SecurityQuestionSelected);
            }
        }

        [Required("Please enter an Answer.")]
        public String SecurityAnswer
        {
            get { return _SecurityAnswer; }
            set
            {
                _SecurityAnswer = value;
                RaisePropertyChanged(() => SecurityAnswer);
            }
        }

        [Required("Please enter a password.")]
        public String Password
        {
            get { return _password; }
            set
            {
                _password = value;
                RaisePropertyChanged(() => Password);
            }
        }
        [Required("Please enter a password.")]
        public String RePassword
        {
            get { return _repassword; }
            set
            {
                _repassword = value;
                RaisePropertyChanged(() => RePassword);
            }
        }
        /// <summary>
        /// Built once on first read and reused, so all bindings share one command.
        /// </summary>
        public ICommand SaveUserCommand
        {
            get
            {
                _saveUserCommand = _saveUserCommand
                    ?? new MvxCommand(DoSaveUser);
                return _saveUserCommand;
            }
        }

        /// <summary>
        /// Bound so the view can check login-email availability on demand; the result lands in
        /// IsValidUID.
        /// </summary>
        public IMvxCommand CheckEmailValidity
        {
            get
            {
                _checkEmailValidity = _checkEmailValidity ?? new MvxCommand(CheckValidUID);
                return _checkEmailValidity;
            }
        }

        public bool SaveUserButtonEnabled
        {
            get { return _saveUserButtonEnabled; }
            set
            {
                _saveUserButtonEnabled = value;
                RaisePropertyChanged(() => SaveUserButtonEnabled);
            }
        }

        public bool IsValidUID

        {
            get
            {
                return _isValidUID;
            }
            set
            {
                _isValidUID = value;
                RaisePropertyChanged(() => IsValidUID);
            }
        }

        public string ListOfQuestionStr
        {
            get
            {
                return _listOfQuestionStr;
            }
            set
            {
                _listOfQuestionStr = value;
                RaisePropertyChanged(() => ListOfQuestionStr);
            }
        }

        /// <summary>
        /// Reads the client and employer ids that step one stored; the password policy depends on
        /// both.
        /// </summary>
        private async void GetSecuriyPolicies()
        {
            string empEeXId = Settings.RegistrationSession.Ee_er_xrefid;
            int clientId = Settings.RegistrationSession.clientId;
            int erid = Settings.RegistrationSession.Erid;
            Task<PasswordPolicies> policiesTask = _httpService.GetSecurityPolicy(clientId, erid);
            PasswordPolicies policies = await policiesTask;
            if (policiesTask.IsCompleted)
            {
                CheckSessionExpiration();
                string message = "";
                // Each policy becomes its own line prefixed with "- ". For example, ["A","B"]
                // gives a new line, "- A", a new line, "- B".
                foreach (string policy in policies.PwdPolicies)
                {
                    message = message + Environment.NewLine + "- " + policy;
                }
                toastService.DisplayMessage(message);
                // Chaining here makes questions load only after the policy message has been shown.
                GetSecurityQuestion();
            }
        }

        /// <summary>
        /// Async void command handler. Checks run in order: login email format, secondary email
        /// format if given, the required answer and passwords, password match, minimum length, then
        /// the attribute validator. The first failure shows one error and returns with loading off.
        /// Only when all pass is the user sent to the service.
        /// </summary>
        private async void DoSaveUser()
        {
            Isloading = true;
           
            if (!Functions.functions.IsValidEmail(this.WorkEMail))
            {
                Isloading = false;
                List<KeyValuePair<string, string>> errors = new List<KeyValuePair<string, string>>();
                errors.Add(new KeyValuePair<string, string>("Login ID", "Please enter a valid email address for login ID."));
                toastService.DisplayErrors(errors);
                return;
            }
            // The secondary email is optional; it is only checked when something was typed.
            if (!String.IsNullOrEmpty(this.SecondaryEmail) && !Functions.functions.IsValidEmail(this.SecondaryEmail))
            {
                Isloading = false;
                List<KeyValuePair<string, string>> errors = new List<KeyValuePair<string, string>>();
                errors.Add(new KeyValuePair<string, string>("Secondary Email", "Please enter a valid email address for secondary email."));
                toastService.DisplayErrors(errors);
                return;
            }
            if (String.IsNullOrEmpty(SecurityAnswer) || String.IsNullOrEmpty(Password) || String.IsNullOrEmpty(RePassword))
            {
                Isloading = false;
                List<KeyValuePair<string, string>> errors = new List<KeyValuePair<string, string>>();
                errors.Add(new KeyValuePair<string, string>("RegPassword", "Please check required fields."));
                toastService.DisplayErrors(errors);
                return;
            }
            // String.Equals is ordinal and case-sensitive, so "Secret12" and "secret12" count as a
            // mismatch.
            if (!Password.Equals(RePassword))
            {
                Isloading = false;
                List<KeyValuePair<string, string>> errors = new List<KeyValuePair<string, string>>();
                errors.Add(new KeyValuePair<string, string>("RegPassword", "Password does not match"));
                toastService.DisplayErrors(errors);
                return;
            }
            // The length is counted as typed: 7 characters are rejected and 8 pass.
            if (Password.Length < 8)
            {
                Isloading = false;
                List<KeyValuePair<string, string>> errors = new List<KeyValuePair<string, string>>();
                errors.Add(new KeyValuePair<string, string>("RegPassword", "Your Password must reach a minimum of characters"));
                toastService.DisplayErrors(errors);
                return;
            }
            // The validator adds the Required rule for SecurityQuestionSelected, which none of the
            // hand-written checks cover.
            IErrorCollection items = this.validator.Validate(this, null);
            if (!items.IsValid)
            {
                toastService.DisplayErrors(items);
                Isloading = false;
                return;
            }
            SecureUser secureUser = new SecureUser();
            secureUser.EmailAddress = this.WorkEMail.Trim();
            // An empty or null secondary email is sent as an empty string; a filled one is
            // trimmed.
            secureUser.SecondaryEmailAddress = string.IsNullOrEmpty(this.SecondaryEmail) ? "" : this.SecondaryEmail.Trim();
            // Looks up the question id by its text; the Required check above means one is chosen.
            secureUser.SecurityQId = DictionaryOfQuestion.Where(x => x.Value == SecurityQuestionSelected).FirstOrDefault().Key;
            secureUser.SecurityAnswer = SecurityAnswer.Trim();
            // The password is sent untrimmed, and the biometric copy below is kept the same way.
            secureUser.PWD = Password;
            // The identity fields come from the session stored by step one, not from this form.
            secureUser.EeId = Settings.RegistrationSession.EmployeeId;
            secureUser.EeErXrefId = Settings.RegistrationSession.Ee_er_xrefid;
            secureUser.CfgClientId = Settings.RegistrationSession.clientId;
            secureUser.ErId = Settings.RegistrationSession.Erid;
            // The network check comes after the request is built but before anything is sent.
            if (!IsNetWorkAvailable())
            {
                Isloading = false;
                return;
            }
            Task<appSession> saveTask = _httpService.SaveUser(secureUser);
            appSession session = await saveTask;
            if (saveTask.IsCompleted)
            {
                // The reply is stored even when the login fails, so Settings.oSession always holds
                // the latest save result.
                Settings.oSession = session;
                if (!Settings.oSession.bValidLogin)
                {
                    Isloading = false;
                    List<KeyValuePair<string, string>> errors = new List<KeyValuePair<string, string>>();
                    errors.Add(new KeyValuePair<string, string>("RegPassword", Settings.oSession.sErrMsg));
                    toastService.DisplayErrors(errors);
                    return;
                }
                // A valid login that covers several employees is also stopped, using the server's
                // message.
                if (Settings.oSession.bValidLogin && Settings.oSession.bMultiEE)
                {
                    Isloading = false;
                    List<KeyValuePair<string, string>> errors = new List<KeyValuePair<string, string>>();
                    errors.Add(new KeyValuePair<string, string>("RegPassword", Settings.oSession.sErrMsg));
                    toastService.DisplayErrors(errors);
                    return;
                }
                // Only a valid single-employee login continues; the network is checked again
                // before the follow-up loads.
                if (Settings.oSession.bValidLogin && !Settings.oSession.bMultiEE)
                {
                    Isloading = false;
                    if (!IsNetWorkAvailable())
                    {
                        return;
                    }
                    GetEmployeeAddressInfo();
                    LoadLocalSettingsData();
                    // LoggedIn is set after the address and local settings loads have been
                    // started.
                    Settings.LoggedIn = true;
                    // The email is trimmed before encryption, matching what was sent to the
                    // server. The password is encrypted as typed.
                    if (ToggleChecked)
                    {
                        IsBiometricsEnabled = true;
                        AuthUsersID = Settings.oSession.Session.UsersId;
                        AuthUID = Functions.functions.Encrypt(this.WorkEMail.Trim());
                        AuthPassword = Functions.functions.Encrypt(this.Password);
                        AuthUsername = Settings.oSession.Session.UserFirstName;
                    }
                }

            }
        }

        /// <summary>
        /// The setter raises no change notification, so code that resets the toggle raises
        /// ToggleChecked itself.
        /// </summary>
        public Boolean ToggleChecked
        {
            get { return _ToggleChecked; }
            set
            {
                _ToggleChecked = value;
            }
        }

        /// <summary>
        /// Does nothing when biometrics are unavailable. Otherwise it shows the fingerprint prompt
        /// with a 10-second limit, and passes the requested toggle state on only if the prompt was
        /// not cancelled by then.
        /// </summary>
        public async void AuthenticateAsync(bool isToggleChecked)
        {
            if (IsBiometricsAvailable)
            {
                _cancel = new CancellationTokenSource(TimeSpan.FromSeconds(10));
                // AllowAlternativeAuthentication lets the user fall back to the device passcode
                // through the "Use PassCode" button.
                var dialogConfig = new AuthenticationRequestConfiguration("MyLeave", "Please verify biometrics data")
                {
                    CancelTitle = "Cancel",
                    FallbackTitle = "Use PassCode",
                    AllowAlternativeAuthentication = true
                };
                dialogConfig.HelpTexts.MovedTooFast = "Please slow down.";
                var result = await CrossFingerprint.Current.AuthenticateAsync(dialogConfig, _cancel.Token);
                // A cancelled token here means the 10-second limit ran out. The toggle is switched
                // off and the view is told, whatever the prompt returned.
                if (_cancel.Token.IsCancellationRequested)
                {
                    ToggleChecked = false;
                    RaisePropertyChanged(() => ToggleChecked);
                    toastService.DisplayToast("Biometrics have been canceled.");
                }
                else
                {
                    await SetResultAsync(result, isToggleChecked);
                }
            }
        }

        /// <summary>
        /// A successful check applies the requested toggle value. A failed one forces the toggle
        /// off, notifies the view and shows a toast.
        /// </summary>
        private async Task SetResultAsync(FingerprintAuthenticationResult result, bool isToggleChecked)
        {
            if (result.Authenticated)
            {
                this.ToggleChecked = isToggleChecked;
            }
            else
            {
                ToggleChecked = false;
                RaisePropertyChanged(() => ToggleChecked);
                toastService.DisplayToast("Biometrics data don't match.");
            }
        }

        /// <summary>
        /// Stops quietly without a network. An empty reply keeps the previous, initially empty,
        /// question lists.
        /// </summary>
        private async void GetSecurityQuestion()
        {
            if (!IsNetWorkAvailable())
            {
                return;
            }
            Isloading = true;
            Task<Dictionary<int, string>> questionsTask = _httpService.GetSecurityQuestion();
            Dictionary<int, string> questions = await questionsTask;
            if (questionsTask.IsCompleted)
            {
                Isloading = false;
                CheckSessionExpiration();

                if (questions.Count > 0)
                {
                    // The dictionary and the picker texts are replaced together, so the text
                    // lookup in DoSaveUser matches what the picker shows.
                    DictionaryOfQuestion = questions;
                    ListOfQuestions = questions.Values.ToArray();
                    RaisePropertyChanged("ListOfQuestions");
                }
                Isloading = false;
            }
        }

        /// <summary>
        /// Checks that the entered login email is free; the result is exposed through IsValidUID.
        /// </summary>
        private async void CheckValidUID()
        {
            Isloading = true;
            // The offline message is shown through the base class's Error with WithoutError set to
            // false, and no request is made.
            if (!IsConnected)
            {
                Error = "No network available. Please check your network!";
                WithoutError = false;
                RaisePropertyChanged(() => Error);
                Isloading = false;
                return;
            }
            GetUserNameAvailabilityRequest request = new GetUserNameAvailabilityRequest();
            request.UID = WorkEMail;
            if (!IsNetWorkAvailable())
            {
                Isloading = false;
                return;
            }
            Task<ActionresponseStates> availabilityTask = _httpService.GetUserNameAvailability(request);
            ActionresponseStates availability = await availabilityTask;
            if (availabilityTask.IsCompleted)
            {
                Isloading = false;
                CheckSessionExpiration();
                // IsValidUID takes the service's IsSuccessful flag directly.
                IsValidUID = availability.IsSuccessful;
            }
        }

        private MvxCommand _cancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                _cancelCommand = _cancelCommand ?? new MvxCommand(Cancel);
                return _cancelCommand;
            }
        }

        /// <summary>
        /// Navigates to the login screen; the stored registration session and the form values are
        /// left as they are.
        /// </summary>
        private async void Cancel()
        {
            ShowViewModel<LoginViewModel>();
        }
    }
}

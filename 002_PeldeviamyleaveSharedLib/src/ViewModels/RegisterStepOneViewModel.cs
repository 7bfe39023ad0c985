/*
 * Runs the first registration screen, which verifies a person before an account is created.
 * RegisterCommand checks the typed identity fields and then runs the view model's validator. It
 * sends the values to the HTTP service and copies the verification reply into
 * UserRegistrationState. From that state it either shows an error toast under the key "RegEmail",
 * or stores the state in Settings.RegistrationSession and opens RegisterStepTwoViewModel with the
 * returned work email as its navigation parameter. CancelCommand leaves for the login screen.
 */
using Cheesebaron.MvxPlugins.Connectivity;
using Cheesebaron.MvxPlugins.DeviceInfo;
using MvvmCross.Commands;
using MvvmCross.Plugin.Validation;
using Peldevia.myleave.SharedLib.Functions;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Services;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    public class RegisterStepOneViewModel : BaseViewModel
    {
        /// <summary>
        /// Also handed to the base class; this copy serves the verification call in Register.
        /// </summary>
        private readonly IService _httpService;
        /// <summary>
        /// Starts as an empty registration and is replaced by the verification reply; Register's
        /// outcome branches read its EEXID, IsValidUser, IsAlreadyRegistered and Msg fields.
        /// </summary>
        public EmployeeSessionRegistration UserRegistrationState;
        private IMvxPeldeviaToastService toastService;
        public event EventHandler UpdateViewClientHandler;
        public const string ErrorMessagePropertyName = "Error";
        private string _error = string.Empty;
        /// <summary>
        /// Runs after the hand-written field checks in Register, over whatever rule attributes this
        /// view model carries.
        /// </summary>
        private IValidator validator;
        private bool _WithoutError;
        private bool _isLoading;
        private bool _isNotBusy;
        private bool _isSoftKeyShowed;
        private bool _isSoftKeyHide;
        private bool _showIntro;
        private bool _bReregistration;
        private string _LastName;
        private string _EmailAddress;
        private string _DateOfBirth;
        private string _sdigits;
        private string _RegistrationCode;
        private string _EmployeeId;
        private MvxCommand _registerCommand;
        private MvxCommand _cancelCommand;

        public RegisterStepOneViewModel(IService HttpService, IConnectivity DeviceConnectivity, IDeviceInfo DeviceInfo, IValidator Validator, IMvxPeldeviaToastService ToastService) : base(HttpService, DeviceConnectivity, DeviceInfo)
        {
            this._httpService = HttpService;
            this.UserRegistrationState = new EmployeeSessionRegistration();
            this.toastService = ToastService;
            this.validator = Validator;
            PageTitle = "Registration";
            // The screen starts idle; Register switches loading on while it works and off on each
            // exit path it reports.
            Isloading = false;
        }

        public override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Setting Error raises a change under the name "Error". While WithoutError is false, which
        /// is its default, the setter also shows the message. A caller that wants the text stored
        /// without showing it must set WithoutError to true first.
        /// </summary>
        public string Error
        {
            get { return _error; }
            set
            {
                SetProperty<string>(ref this._error, value, ErrorMessagePropertyName);
                if (!this.WithoutError)
                {
                    ShowErrorMessage(Error);
                }
            }
        }

        public Boolean WithoutError
        {
            get { return _WithoutError; }
            set
            {
                SetProperty(ref this._WithoutError, value, "WithoutError");
            }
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

        private void NextNavigation()
        {
            ShowViewModel<RegisterStepTwoViewModel>();
        }

        /// <summary>
        /// Plain flag with change notification; Register always sends false for re-registration and
        /// does not read this property.
        /// </summary>
        public bool bReregistration
        {
            get { return _bReregistration; }
            set
            {
                _bReregistration = value;
                RaisePropertyChanged(() => bReregistration);
            }
        }

        public String LastName
        {
            get { return _LastName; }
            set
            {
                _LastName = value;
                RaisePropertyChanged(() => LastName);
            }
        }

        public String EmailAddress
        {
            get { return _EmailAddress; }
            set
            {
                _EmailAddress = value;
                RaisePropertyChanged(() => EmailAddress);
            }
        }

        public String DateOfBirth
        {
            get { return _DateOfBirth; }
            set
            {
                _DateOfBirth = value;
                RaisePropertyChanged(() => DateOfBirth);
            }
        }
        public String sdigits
        {
            get { return _sdigits; }
            set
            {
                _sdigits = value;
                RaisePropertyChanged(() => sdigits);
            }
        }

        public String RegistrationCode
        {
            get { return _RegistrationCode; }
            set
            {
                _RegistrationCode = value;
                RaisePropertyChanged(() => RegistrationCode);
            }
        }


        public String EmployeeId
        {
            get { return _EmployeeId; }
            set
            {
                _EmployeeId = value;
                RaisePropertyChanged(() => EmployeeId);
            }
        }

        /// <summary>
        /// Created on first read and then reused, so every binding gets the same command instance.
        /// </summary>
        public ICommand RegisterCommand
        {
            get
            {
                _registerCommand = _registerCommand ?? new MvxCommand(Register);
                return _registerCommand;
            }
        }

        /// <summary>
        /// Runs from RegisterCommand and is async void, so the caller does not wait for it. The
        /// guards run in a fixed order: connectivity, last name, employee id, date of birth, SSN
        /// digits, validator, network. The first one that fails reports and returns, and those with
        /// a message first switch loading off.
        /// </summary>
        private async void Register()
        {
            Isloading = true;

            // Checked first so that an offline device gets one network message instead of field
            // errors.
            if (!IsConnected)
            {
                 List<KeyValuePair<string, string>> errors = new List<KeyValuePair<string, string>>();
                errors.Add(new KeyValuePair<string, string>("RegEmail", "No network available. Please check your network!"));
                toastService.DisplayErrors(errors);
                Isloading = false;
                return;
            }
            // Only the first empty field is reported: with LastName filled and EmployeeId empty,
            // the user sees only the EE ID message, even if DateOfBirth is empty too.
            if (String.IsNullOrEmpty(this.LastName))
            {
                List<KeyValuePair<string, string>> errors = new List<KeyValuePair<string, string>>();
                errors.Add(new KeyValuePair<string, string>("RegEmail", "Lastname is required."));
                toastService.DisplayErrors(errors);
                Isloading = false;
                return;
            }
            if (String.IsNullOrEmpty(this.EmployeeId))
            {
                List<KeyValuePair<string, string>> errors = new List<KeyValuePair<string, string>>();
                errors.Add(new KeyValuePair<string, string>("RegEmail", "Please enter the Company EE ID."));
                toastService.DisplayErrors(errors);
                Isloading = false;
                return;
            }
            if (String.IsNullOrEmpty(this.DateOfBirth))
            {
                List<KeyValuePair<string, string>> errors = new List<KeyValuePair<string, string>>();
                errors.Add(new KeyValuePair<string, string>("RegEmail", "Please enter valid Date of birth."));
                toastService.DisplayErrors(errors);
                Isloading = false;
                return;
            }
            if (String.IsNullOrEmpty(this.sdigits))
            {
                List<KeyValuePair<string, string>> errors = new List<KeyValuePair<string, string>>();
                errors.Add(new KeyValuePair<string, string>("RegEmail", "Please enter the Last 4 digits of your SSN."));
                toastService.DisplayErrors(errors);
                Isloading = false;
                return;
            }
            // The result is shown as a whole collection, unlike the single-entry lists built
            // above.
            IErrorCollection items = this.validator.Validate(this, null);
            if (!items.IsValid)
            {
                toastService.DisplayErrors(items);
                Isloading = false;
                return;
            }
            // Base-class network check; this method adds no message of its own when it fails.
            if (!IsNetWorkAvailable())
            {
                Isloading = false;
                return;
            }
            bool isResponded = false;
            if (!String.IsNullOrEmpty(this.LastName))
            {
                // IsReRegistration is fixed to false. EmailAddress and RegistrationCode go out as
                // typed, because nothing above requires them.
                APIRegistrationRequest request = new APIRegistrationRequest()
                {
                    LastName = this.LastName,
                    CompanyEEId = this.EmployeeId,
                    DOB = this.DateOfBirth,
                    Last4SSN = this.sdigits,
                    EmailAddress = this.EmailAddress,
                    IsReRegistration = false,
                    RegistrationCode = this.RegistrationCode
                };
                Task<APIRegistrationResponse> verificationTask = _httpService.GetRegistrationVerificationWithLastName(request);
                APIRegistrationResponse UserRegistrationResponse = await verificationTask;
                // Once the await has returned without throwing, the task is complete, so this
                // branch runs for any reply the service returns.
                if (verificationTask.IsCompleted)
                {
                    // SingleEEXID becomes Ee_er_xrefid, which step two sends back when saving the
                    // user. MultiEEXID becomes EEXID, which the multiple-account check below
                    // splits.
                    UserRegistrationState = new EmployeeSessionRegistration
                    {
                        clientId = UserRegistrationResponse.CfgClientId,
                        EmployeeId = UserRegistrationResponse.EmployeeId,
                        CompanyEeId = UserRegistrationResponse.CompanyEEId,
                        Dob = UserRegistrationResponse.DOB,
                        SocialLastFour = UserRegistrationResponse.Last4SSN,
                        Zip = UserRegistrationResponse.Zip,
                        Erid = UserRegistrationResponse.ErId,
                        IsSupervisor = UserRegistrationResponse.IsSupervisor,
                        IsClientSSOOnly = UserRegistrationResponse.IsClientSSOOnly,
                        IsMyLeaveEnabled = UserRegistrationResponse.IsMyLeaveEnabled,
                        IsEEEnabled = UserRegistrationResponse.IsEmployeeEnabled,
                        IsSupEnabled = UserRegistrationResponse.IsSupervisorEnabled,
                        IsAlreadyRegistered = UserRegistrationResponse.IsAlreadyRegistered,
                        IsValidUser = UserRegistrationResponse.IsValidUser,
                        HasWorkEmail = UserRegistrationResponse.HasWorkEmail,
                        Msg = UserRegistrationResponse.Msg,
                        Ee_er_xrefid = UserRegistrationResponse.SingleEEXID,
                        EEXID = UserRegistrationResponse.MultiEEXID,
                        WorkEmail = UserRegistrationResponse.WorkEmail
                    };
                    isResponded = true;
                }
            }
            else
            {
                RegisterRequest registerRequest = new RegisterRequest();
                registerRequest.LastName = LastName;
                registerRequest.bReregistration = false;
                registerRequest.DateOfBirth = this.DateOfBirth;
                registerRequest.EmailAddress = this.EmailAddress;
                registerRequest.sdigits = this.sdigits;
                registerRequest.EeId = this.EmployeeId;
                registerRequest.RegistrationCode = this.RegistrationCode;

                Task<EmployeeSessionRegistration> verificationTask = _httpService.GetRegistrationVerification(registerRequest);
                UserRegistrationState = await verificationTask;

                if (verificationTask.IsCompleted)
                {
                    isResponded = true;
                }
            }
            if (isResponded)
            {
                // Session expiry is checked before any outcome is acted on.
                CheckSessionExpiration();
                Isloading = false;
                // EEXID is treated as a comma-separated list of employee ids. "101,102" splits
                // into 2 parts, so registration stops with the multiple-accounts message. "101"
                // gives 1 part, and an empty value skips the check, so both go on.
                if (!String.IsNullOrEmpty(UserRegistrationState.EEXID) &&  UserRegistrationState.EEXID.Split(',').Length > 1)
                {
                    Isloading = false;
                    List<KeyValuePair<string, string>> errors = new List<KeyValuePair<string, string>>();
                    errors.Add(new KeyValuePair<string, string>("RegEmail", "Multiple employee accounts exist.\nPlease visit https://portal.example/myleave to continue the registration."));
                    toastService.DisplayErrors(errors);
                    return;
                }
                // Only a valid user who is not yet registered moves on. That case matches neither
                // of the error branches below, so nothing else is shown.
                if (UserRegistrationState.IsValidUser && !UserRegistrationState.IsAlreadyRegistered)
                {
                    Settings.RegistrationSession = new EmployeeSessionRegistration();
                    // Step two reads clientId, Erid, Ee_er_xrefid and EmployeeId from this
                    // session, so it must be stored before the navigation on the next line.
                    Settings.RegistrationSession = UserRegistrationState;
                    // The work email travels as a NavigationDataString; step two's Initialize
                    // copies it into its login email fields when it is not empty.
                    ShowViewModel<RegisterStepTwoViewModel>(new NavigationDataString() { text = UserRegistrationState.WorkEmail });
                }
                // An invalid user sees the server's own Msg and the method returns. An invalid
                // user who is also flagged as registered therefore never gets the "already
                // registered" text.
                if (!UserRegistrationState.IsValidUser)
                {
                    Isloading = false;
                    List<KeyValuePair<string, string>> errors = new List<KeyValuePair<string, string>>();
                    errors.Add(new KeyValuePair<string, string>("RegEmail", UserRegistrationState.Msg));
                    toastService.DisplayErrors(errors);
                    return;
                }
                // Reached only for a valid user; a valid user who is already registered gets a
                // fixed message instead of navigation.
                if (UserRegistrationState.IsAlreadyRegistered)
                {
                    Isloading = false;
                    List<KeyValuePair<string, string>> errors = new List<KeyValuePair<string, string>>();
                    errors.Add(new KeyValuePair<string, string>("RegEmail", "User already registered"));
                    toastService.DisplayErrors(errors);
                }
            }


        }

        
        /// <summary>
        /// Built once on first read, like RegisterCommand.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                _cancelCommand = _cancelCommand ?? new MvxCommand(Cancel);
                return _cancelCommand;
            }
        }

        /// <summary>
        /// Navigates to the login screen without clearing UserRegistrationState or the stored
        /// session.
        /// </summary>
        private async void Cancel()
        {
            ShowViewModel<LoginViewModel>();
        }
    }
}

/*
 * Signs the user in with typed credentials, or with credentials stored from an earlier sign-in and
 * unlocked by a biometric prompt. Both paths send a Login request, store the returned session in
 * Settings.oSession and hand over to LoginResult. LoginResult reports errors, or loads the user's
 * settings, address and upload settings and marks the app as logged in. A valid password sign-in
 * saves the user id, first name and encrypted credentials that the biometric path later decrypts.
 * Start shows update, session-expiry and idle sign-out notices from the navigation parameters, and
 * commands open password recovery and registration.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Cheesebaron.MvxPlugins.Connectivity;
using Cheesebaron.MvxPlugins.DeviceInfo;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Validation;
using Newtonsoft.Json;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Peldevia.myleave.SharedLib.Functions;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Services;
using Peldevia.myleave.SharedLib.ViewModels.Demo;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {

        #region Properties
        /// <summary>
        /// Checks the [Required] attributes on UserName and Password when ExecuteLoginCommand calls
        /// Validate(this).
        /// </summary>
        private readonly IValidator validator;
        /// <summary>
        /// Replaced on each biometric attempt; its 10-second timeout cancels a prompt left
        /// unanswered.
        /// </summary>
        private CancellationTokenSource _cancel;

        public event EventHandler UpdateViewClientHandler;
        private string _userName;
        private string _password;
        private bool _isNotBusy;
        private bool _isSoftKeyShowed;
        private bool _isSoftKeyHide;
        private bool _showIntro;
        private string _info;

        private bool _useMenu;

        private bool _IsSoftkeyShowed;
        private bool _IsSoftkeyHided = false;

        private MvxCommand _loginCommand;

        private MvxCommand _forgetPasswordCommand;

        private MvxCommand _registrationCommand;

        #endregion
        public LoginViewModel(IService HttpService, IConnectivity deviceConnectivity, IDeviceInfo deviceInfo,IMvxPeldeviaToastService ToastService,IMvxNavigationService NavigationService,IValidator Validator)
            : base( HttpService, deviceConnectivity, deviceInfo,ToastService,NavigationService)
        {

            validator = Validator;

            Isloading = false;
            WithoutError = true;
            // Empty rather than null, so the Trim calls in ExecuteLoginCommand have a value to
            // work on.
            UserName = "";
            Password = "";
            // Runs without being awaited, so IsBiometricsAvailable can still be false for a short
            // time after construction.
            CheckIfBiometricsAvailable();

        }
        /// <summary>
        /// Starts the biometric sign-in without awaiting it, or shows a toast when the feature is
        /// turned off in Settings.
        /// </summary>
        public async void HandleBiometricsClick()
        {
            if (IsBiometricsEnabled)
            {

                AuthenticateAsync();
            }
            else
                toastService.DisplayMessage("Please enable Biometrics Log in feature in Settings.");
        }

        public async void CheckIfBiometricsAvailable()
        {
            // The false argument keeps the device passcode fallback out of the availability check.
            IsBiometricsAvailable = await CrossFingerprint.Current.IsAvailableAsync(false);
            

        }
        public async void AuthenticateAsync()
        {
            // Needs available hardware, the feature turned on, and a user id saved by an earlier
            // valid password sign-in (AuthUsersID above 0); otherwise nothing happens.
            if (IsBiometricsAvailable && IsBiometricsEnabled && AuthUsersID > 0)
            {

                _cancel = new CancellationTokenSource(TimeSpan.FromSeconds(10));

                // The prompt shows the first name saved at the last password sign-in, and the
                // fallback allows the device passcode.
                var request = new AuthenticationRequestConfiguration("MyLeave", $"Use biometrics to log in as {AuthUsername}")
                {
                    CancelTitle = "Cancel",
                    FallbackTitle = "Use PassCode",
                    AllowAlternativeAuthentication = true,
                };
                request.HelpTexts.MovedTooFast = "Please slow down.";

                var result = await CrossFingerprint.Current.AuthenticateAsync(request, _cancel.Token);



                // After 10 seconds the token is cancelled, and the cancel toast replaces the
                // result even if the user answered; for example, a prompt answered after 12
                // seconds shows "Biometrics have been canceled."
                if (_cancel.Token.IsCancellationRequested)
                {
                    toastService.DisplayToast("Biometrics have been canceled.");
                    return;


                }
                else
                {
                    await SetResultAsync(result);
                }
            }
            else
            {
                return;

            }
        }
        /// <summary>
        /// Only an authenticated result signs in; any other result shows "Authentication failed.".
        /// </summary>
        private async Task SetResultAsync(FingerprintAuthenticationResult result)
        {
            if (result.Authenticated)
            {

                LoginByBiometrics();
            }
            else
            {
                toastService.DisplayToast("Authentication failed.");
            }
        }

        #region Operation
        /// <summary>
        /// Ends the current process at once, without closing views or saving state.
        /// </summary>
        public static void CloseApp()
        {
            var process = Process.GetCurrentProcess();
            process.Kill();
        }
        public override void Start()
        {

            base.Start();
            // Shown once the Login screen is there (Initialize runs before it exists). Several notices
            // can be shown in one visit, in the order update, session expiry, idle sign-out.
            if (_parameters is NavigationDataUpgradeApp notices)
            {
                if (notices.IsTimeToUpGrade)
                {

                    // Each notice is one title and message pair for DisplayErrors.
                    var ErrorUpdateApp = new List<KeyValuePair<string, string>>();

                    ErrorUpdateApp.Add(new KeyValuePair<string, string>("Update Message", "Please upgrade to the latest version of MyLeave APP"));
                    toastService.DisplayErrors(ErrorUpdateApp);


                }

                // Session Expired
                if (notices.IsSessionExpired)
                {
                    var ErrorSessionExpired = new List<KeyValuePair<string, string>>();

                    ErrorSessionExpired.Add(new KeyValuePair<string, string>("Session Message", "Your session token has expired"));
                    toastService.DisplayErrors(ErrorSessionExpired);
                }

                if (notices.IsIdleTimedOut)
                {
                    toastService.DisplayMessage("Due to inactivity, you have been securely signed out.");
                }
            }



        }


        /// <summary>
        /// This text is what the toast shows when this property fails validation.
        /// </summary>
        [Required("Please enter your Login ID.")]
        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                RaisePropertyChanged(() => UserName);
            }
        }


        [Required("Please enter your Password.")]
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                RaisePropertyChanged(() => Password);
            }
        }


        public bool IsNotBusy
        {
            get { return _isNotBusy; }
            set { SetProperty(ref _isNotBusy, value,nameof(IsNotBusy)); }
        }


        public bool IsSoftKeyShowed
        {
            get { return _isSoftKeyShowed; }
            set { SetProperty(ref _isSoftKeyShowed, value,nameof(IsSoftKeyShowed)); }
        }


        public bool IsSoftKeyHide
        {
            get { return _isSoftKeyHide; }
            set { SetProperty(ref _isSoftKeyHide, value, nameof(IsSoftKeyHide)); }
        }
        public bool ShowIntro
        {
            get { return _showIntro; }
            set { SetProperty(ref _showIntro, value, nameof(ShowIntro)); }
        }
        public string Info
        {
            get { return _info; }
            set { SetProperty(ref _info, value, nameof(Info)); }
        }
        public bool UseMenu
        {
            get { return _useMenu; }
            set { SetProperty(ref _useMenu, value, nameof(UseMenu)); }
        }
        public bool IsSoftkeyShowed
        {
            get { return _IsSoftkeyShowed; }
            set { SetProperty(ref _IsSoftkeyShowed, value, nameof(IsSoftkeyShowed)); }
        }
        /// <summary>
        /// Copies the value into ShowIntro, but forces ShowIntro off during a sign-in; for example,
        /// setting true while Isloading is true leaves ShowIntro false.
        /// </summary>
        public bool IsSoftkeyHided
        {
            get { return _IsSoftkeyHided; }
            set
            {
                SetProperty(ref _IsSoftkeyHided, value, nameof(IsSoftkeyHided));
                ShowIntro = value;
                if (Isloading)
                {
                    ShowIntro = false;
                }


            }
        }

        public ICommand LoginCommand
        {
            get
            {
                return _loginCommand = _loginCommand ?? new MvxCommand(ExecuteLoginCommand);
            }
        }


        // Forget Password Command
        public ICommand ForgetPasswordCommand
        {
            get
            {
                return _forgetPasswordCommand = _forgetPasswordCommand ?? new MvxCommand(ForgetPassword);
            }
        }


        // Go to Registration
        public ICommand RegistrationCommand
        {
            get
            {
                return _registrationCommand = _registrationCommand ?? new MvxCommand(Registration);
            }

        }

        /// <summary>
        /// Forgets the password.
        /// </summary>
        private async void ForgetPassword()
        {
            // Unlike Registration, this method reports a missing network by setting Error itself.
            if (!IsConnected)
            {
                Error = "No network available. Please check your network!";
                return;
            }
            ShowViewModel<PwdRecoveryViewModel>();
        }


        private async void Registration()
        {
            if (!IsNetWorkAvailable())
            {
                return;
            }
            ShowViewModel<RegisterStepOneViewModel>();
        }

      
        
        
        
        /// <summary>
        /// Decrypts and sends the credentials encrypted by the last valid password sign-in; unlike
        /// the password path, it does not compare the returned user or save credentials again.
        /// </summary>
        private async void LoginByBiometrics()
        {


            if (!IsNetWorkAvailable())
            {
                return;
            }
            Isloading = true;

            // As on the password sign-in, a stale expiry must not affect the new session.
            Settings.IsSessionExpired = false;

            // DeviceId carries the device information serialized as JSON, as on the password path.
            var LoginPerameter = new Login
            {
                UserName = functions.Decrypt(AuthUID),
                Password = functions.Decrypt(AuthPassword),
                DeviceId = JsonConvert.SerializeObject(DeviceInfo)
            };

            appSession oSessionLogin = new appSession();

            try
            {
                oSessionLogin = await httpService.Login(LoginPerameter);
                Settings.oSession = oSessionLogin;

                // Any exception from the request goes to the catch; otherwise LoginResult decides
                // the outcome.
                LoginResult();
            }
            catch (Exception ex)
            {
                ShowErrorMessage("Server Unavailable", ex);
            }
        }
      

        /// <summary>
        /// Executes the login command.
        /// </summary>
        private async void ExecuteLoginCommand()
        {

            // Returns before Isloading is set, so a missing network leaves the busy state
            // unchanged.
            if (!IsNetWorkAvailable())
            {
                return;
            }
            // The busy state stays on during validation and is reset below if validation fails.
            Isloading = true;

            Settings.IsSessionExpired = false;


            // Surrounding spaces are dropped, and the same trimmed values are encrypted for
            // biometric sign-in below.
            var LoginPerameter = new Login
            {

                UserName = UserName.Trim(),
                Password = Password.Trim(),
                DeviceId = JsonConvert.SerializeObject(DeviceInfo)
            };


            // The request is built before validation but is sent only if both required fields
            // pass.
            var results = validator.Validate(this);
            if (!results.IsValid)
            {
                toastService.DisplayErrors(results);
                Isloading = false;
                return;

            }

            try
            {
                appSession oSessionLogin = new appSession();

                oSessionLogin = await httpService.Login(LoginPerameter);
                Settings.oSession = oSessionLogin;

                // See if biometrics are in use
                if (Settings.oSession.bValidLogin)
                {
                    // A sign-in as a different user turns biometrics off for the new account until
                    // it is switched on again; for example, saved id 5 and a new sign-in as 8 turn
                    // it off and save 8.
                    if (AuthUsersID != Settings.oSession.Session.UsersId)
                    {
                        IsBiometricsEnabled = false;
                    }

                    AuthUsersID = Settings.oSession.Session.UsersId;
                    AuthUID = functions.Encrypt(UserName.Trim());
                    AuthPassword = functions.Encrypt(Password.Trim());
                    AuthUsername = Settings.oSession.Session.UserFirstName;
                }
                LoginResult();
            }
            catch (Exception ex) 
            {
                ShowErrorMessage("Server Unavailable", ex);
            }

        
        }

        /// <summary>
        /// Called after both sign-in paths. A null session or an invalid login clears the busy
        /// state, sets WithoutError false and shows an error. A valid login loads local settings,
        /// address info and upload settings, then sets LoggedIn and copies UseMenu; both valid
        /// branches run the same steps whatever bMultiEE holds.
        /// </summary>
        private void LoginResult()
        {
            // Runs first, so an expired session is handled before the outcome is examined.
            CheckSessionExpiration();


            if (Settings.oSession == null)
            {
                Isloading = false;
                WithoutError = false;
                Error = "Server Unavailable";
                return;
            }
            if (!Settings.oSession.bValidLogin)
            {   
                Isloading = false;
                WithoutError = false;
                // A rejected login shows the server's own message.
                Error = Settings.oSession.sErrMsg;
                return;
            }
            else if (Settings.oSession.bValidLogin && Settings.oSession.bMultiEE)
            {

                // Isloading is reset here only when the network is missing; a successful login
                // leaves it as the caller set it.
                if (!IsNetWorkAvailable())
                {
                    Isloading = false;
                    return;
                }
                LoadLocalSettingsData();
                GetEmployeeAddressInfo();
                 LoadFileUploadSettings();

                Settings.LoggedIn = true;
                Settings.UseMenu = UseMenu;

            }
            else if (Settings.oSession.bValidLogin && !(Settings.oSession.bMultiEE))
            {

                if (!IsNetWorkAvailable())
                {
                    Isloading = false;
                    return;
                }

                LoadLocalSettingsData();

                

                GetEmployeeAddressInfo();

                LoadFileUploadSettings();

                Settings.LoggedIn = true;
                Settings.UseMenu = UseMenu;
            }
        }

        #endregion

        public void showupdateStore()
        {
        }

        public void OpenFCMClient()
        {

            ShowViewModel<FCMClientViewModel>();
        }



    }
}

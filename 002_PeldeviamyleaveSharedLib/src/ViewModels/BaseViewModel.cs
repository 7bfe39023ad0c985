/*
 * Base class for the app's MvvmCross view models, taking an INavigationData parameter through
 * Prepare. Services come from the constructor arguments, and any that are not passed are resolved
 * from the Mvx IoC container. Login details live in Xamarin.Essentials Preferences, except the
 * password, which is kept in SecureStorage. LoadLocalSettingsData fills the shared Settings from
 * the in-memory Akavache cache or the server, then routes to the intro list or the root screen.
 * Errors go through the Error property, which toasts them unless WithoutError is true; most
 * helpers read Settings.oSession.Session, so a session must exist before they run.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Akavache;
using Cheesebaron.MvxPlugins.Connectivity;
using Cheesebaron.MvxPlugins.DeviceInfo;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Peldevia.myleave.SharedLib.Functions;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Services;
using Xamarin.Essentials;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    public class BaseViewModel : MvxViewModel<INavigationData>
    {
        private string _hostName;
        private bool _hostResolved;
        private MvxAsyncCommand _resolveHostCommand;
        /// <summary>
        /// Set by Prepare and null until MvvmCross passes a navigation parameter; subclasses read
        /// it from here.
        /// </summary>
        public INavigationData _parameters;
        protected IService httpService;
        protected readonly IMvxNavigationService navigationService;
        protected IMvxPeldeviaToastService toastService;

        public const string IsLoadingPropertyName = "IsLoading";
        private bool _isloading;
        private string _pageTitle;
        private string _LoadingMessage;
        private bool _isConnected;
        private bool _isCellular;
        private bool _isWifi;
        private bool _WithoutError;
        private bool _isShowToast;
        private bool _isFeedBack;
        private MvxCommand _closeCommand;

        public event EventHandler ErrorHandler;

        public IConnectivity Connectivity { get; }
        public IDeviceInfo DeviceInfo { get; }

        /// <summary>
        /// Only stores the parameter; nothing here checks it, so a null value is kept as is.
        /// </summary>
        public override void Prepare(INavigationData parameters)
        {
            _parameters = parameters;
        }
        public bool? HasSeenIntro = false;
        protected long LastTimeLoaded = -1;

        // Our properties
        private string _error = string.Empty;

        /// <summary>
        /// Resolves all five services from the Mvx IoC container, so the container must be set up
        /// before this runs; each overload below resolves only the services it is not given.
        /// </summary>
        public BaseViewModel() : base()
        {
            navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
            Connectivity = Mvx.IoCProvider.Resolve<IConnectivity>();
            DeviceInfo = Mvx.IoCProvider.Resolve<IDeviceInfo>();
            httpService = Mvx.IoCProvider.Resolve<IService>();
            toastService = Mvx.IoCProvider.Resolve<IMvxPeldeviaToastService>();
        }

        public BaseViewModel(IMvxNavigationService _navigationService) : base()
        {
            navigationService = _navigationService;
            Connectivity = Mvx.IoCProvider.Resolve<IConnectivity>();
            DeviceInfo = Mvx.IoCProvider.Resolve<IDeviceInfo>();
            httpService = Mvx.IoCProvider.Resolve<IService>();
            toastService = Mvx.IoCProvider.Resolve<IMvxPeldeviaToastService>();
        }

        public BaseViewModel(IService HttpService, IConnectivity deviceConnectivity, IDeviceInfo deviceInfo) : base()
        {
            Connectivity = deviceConnectivity;
            httpService = HttpService;
            DeviceInfo = deviceInfo;

            navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
            toastService = Mvx.IoCProvider.Resolve<IMvxPeldeviaToastService>();
        }


        public BaseViewModel(IService HttpService, IConnectivity deviceConnectivity, IDeviceInfo deviceInfo, IMvxPeldeviaToastService ToastService)
        {
            Connectivity = deviceConnectivity;
            httpService = HttpService;
            DeviceInfo = deviceInfo;
            toastService = ToastService;

            navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
        }



        /// <summary>
        /// The only overload that takes every service and resolves nothing from the container.
        /// </summary>
        public BaseViewModel(IService HttpService, IConnectivity deviceConnectivity, IDeviceInfo deviceInfo, IMvxPeldeviaToastService ToastService, IMvxNavigationService _navigationService)
        {
            Connectivity = deviceConnectivity;
            httpService = HttpService;
            DeviceInfo = deviceInfo;
            navigationService = _navigationService;
            toastService = ToastService;
        }

        //Auth Information
        public int AuthUsersID
        {
            get
            {
                // Preferences returns 0 when nothing has been stored, so 0 also comes back when no
                // user ID is saved.
                return Preferences.Get(nameof(AuthUsersID), 0);
            }
            set
            {
                Preferences.Set(nameof(AuthUsersID), value);
            }
        }

        public string AuthUID
        {
            get
            {
                return Preferences.Get(nameof(AuthUID), "");
            }
            set
            {
                Preferences.Set(nameof(AuthUID), value);
            }
        }

        public string AuthPassword
        {
            get
            {
                // Waits synchronously on SecureStorage; a null result means no secure entry exists
                // yet.
                var password = SecureStorage.GetAsync(nameof(AuthPassword)).GetAwaiter().GetResult();
                // Moves a password left in Preferences into SecureStorage and deletes the plain
                // copy, so later reads no longer take this fallback; with neither store set, the
                // getter returns an empty string.
                if (password == null)
                {
                    password = Preferences.Get(nameof(AuthPassword), "");
                    if (!string.IsNullOrEmpty(password))
                    {
                        SecureStorage.SetAsync(nameof(AuthPassword), password).GetAwaiter().GetResult();
                        Preferences.Remove(nameof(AuthPassword));
                    }
                }
                return password;

            }
            set
            {
                // Null deletes the secure entry; either way any plain Preferences copy is removed,
                // so the getter cannot bring it back.
                if (value == null)
                    SecureStorage.Remove(nameof(AuthPassword));
                else
                    SecureStorage.SetAsync(nameof(AuthPassword), value).GetAwaiter().GetResult();
                Preferences.Remove(nameof(AuthPassword));
            }
        }
        public string AuthUsername
        {
            get
            {
                return Preferences.Get(nameof(AuthUsername), "");

            }
            set
            {
                Preferences.Set(nameof(AuthUsername), value);
            }
        }

        public bool IsBiometricsEnabled
        {
            get
            {
                return Preferences.Get(nameof(IsBiometricsEnabled), false);

            }
            set
            {
                Preferences.Set(nameof(IsBiometricsEnabled), value);
            }
        }

        //Check if Biometrics is available
        public bool IsBiometricsAvailable
        {
            get
            {
                return Preferences.Get(nameof(IsBiometricsAvailable), false);

            }
            set
            {
                Preferences.Set(nameof(IsBiometricsAvailable), value);
            }
        }

        public DateTime LastLoginByBiometrics
        {
            get
            {
                // When nothing is stored, this returns a parsed 1900 date rather than a null
                // value.
                return Preferences.Get(nameof(LastLoginByBiometrics), DateTime.Parse("01/01/1900"));

            }
            set
            {
                Preferences.Set(nameof(LastLoginByBiometrics), value);
            }
        }

        #region properties


        /// <summary>
        /// Raises the change on every assignment, even when the value is unchanged, unlike the
        /// SetProperty-based properties.
        /// </summary>
        public virtual bool Isloading
        {
            get { return _isloading; }
            set
            {
                _isloading = value;
                RaisePropertyChanged(() => Isloading);
            }
        }


        public DateTime? EnteringBackgroundDateTime
        {
            // Passes through to the shared Settings, so every view model reads and writes the same
            // value.
            get { return Settings.EnteringBackgroundDateTime; }
            set { Settings.EnteringBackgroundDateTime = value; }
        }

        public string HostName
        {
            get => _hostName;
            // SetProperty raises PropertyChanged only when the value actually changes.
            set => SetProperty(ref _hostName, value);
        }

        public bool HostResolved
        {
            get => _hostResolved;
            set => SetProperty(ref _hostResolved, value);
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                _pageTitle = value;
                RaisePropertyChanged(() => PageTitle);
            }
        }

        public string LoadingMessage
        {
            get { return _LoadingMessage; }
            set
            {
                _LoadingMessage = value;
                RaisePropertyChanged(() => LoadingMessage);
            }
        }


        /// <summary>
        /// Created on first read and reused afterwards; executing it checks HostName through
        /// DoResolveHostCommand.
        /// </summary>
        public ICommand ResolveHostCommand =>
     _resolveHostCommand ?? (_resolveHostCommand = new MvxAsyncCommand(DoResolveHostCommand));

        /// <summary>
        /// Start copies Connectivity.IsConnected here once; IsNetWorkAvailable asks Connectivity
        /// directly instead of reading this value.
        /// </summary>
        public bool IsConnected
        {
            get { return _isConnected; }
            set
            {
                _isConnected = value;
                RaisePropertyChanged(() => IsConnected);
            }
        }

        public bool IsCellular
        {
            get { return _isCellular; }
            set
            {
                _isCellular = value;
                RaisePropertyChanged(() => IsCellular);
            }
        }

        public bool IsWifi
        {
            get { return _isWifi; }
            set
            {
                _isWifi = value;
                RaisePropertyChanged(() => IsWifi);
            }
        }



        #endregion
        #region Settings

        //Load File Upload Settings
        public async void LoadFileUploadSettings()
        {
            // Because this is async void, callers cannot await it or see failures. Any exception,
            // including one from a missing session, is swallowed, and Settings.FileInfo keeps its
            // previous value.
            try
            {
                Settings.FileInfo = await httpService.GetFileUpload(Settings.oSession.Session.UsersId, Settings.oSession.Session.CfgClientId, Settings.oSession.Session.Sub_ErId);
            }
            catch (Exception e)
            { }


        }

        /// <summary>
        /// Async void, so callers carry on before the cache and server calls finish; the navigation
        /// at the end happens later on its own.
        /// </summary>
        public async void LoadLocalSettingsData()
        {
            // Sets the Akavache application name before any cache is touched in this method.
            BlobCache.ApplicationName = Settings.BlobCacheName;
            // Both values start null. Each cache key carries the user ID, so user 42 reads
            // static_Settings_42 and dynamic_settings_42.
            StaticSettings static_Settings = null;
            DynamicSettings dynamic_settings = null;

            try
            {
                // Reads from the in-memory cache only, so settings last only while the app process
                // runs. The read is awaited, so a missing key enters this catch.
                static_Settings = await BlobCache.InMemory.GetObject<StaticSettings>("static_Settings_" + Settings.oSession.Session.UsersId.ToString());
            }
            catch (KeyNotFoundException e)
            {
            }

            try
            {
                dynamic_settings = await BlobCache.InMemory.GetObject<DynamicSettings>("dynamic_settings_" + Settings.oSession.Session.UsersId.ToString());
            }
            catch (KeyNotFoundException e)
            {
            }

            // A value missing from the cache leaves it null here and falls through to a server
            // request.
            if (static_Settings != null)
                Settings.staticSettings = static_Settings;
            else
            {
                // The static request carries only the user ID and is sent without the network
                // check used for the dynamic settings below.
                StaticSettingsRequest sr = new StaticSettingsRequest();
                sr.UserId = Settings.oSession.Session.UsersId;


                static_Settings = await httpService.GetStaticSettings(sr);
                // A null response leaves Settings.staticSettings as it was and caches nothing, so
                // the next call asks the server again.
                if (static_Settings != null)
                {
                    Settings.staticSettings = static_Settings;
                    await BlobCache.InMemory.InsertObject<StaticSettings>("static_Settings_" + Settings.oSession.Session.UsersId.ToString(), static_Settings);
                }

            }

            if (dynamic_settings != null)
                Settings.dynamicSettings = dynamic_settings;
            else
            {
                DynamicSettingsRequest dynamicSettingsRequest = new DynamicSettingsRequest();

                dynamicSettingsRequest.CfgClientId = Settings.oSession.Session.CfgClientId;
                dynamicSettingsRequest.ErId = Settings.oSession.Session.Sub_ErId;
                dynamicSettingsRequest.UserId = Settings.oSession.Session.UsersId;
                // When offline, IsNetWorkAvailable raises the network error and the method returns
                // before GetHasSeenIntro, so no screen change follows.
                if (IsNetWorkAvailable())
                {
                    dynamic_settings = await httpService.GetDynamicSettings(dynamicSettingsRequest);
                    if (dynamic_settings != null)
                    {
                        Settings.dynamicSettings = dynamic_settings;

                        await BlobCache.InMemory.InsertObject<DynamicSettings>("dynamic_settings_" + Settings.oSession.Session.UsersId.ToString(), dynamic_settings);
                    }
                }
                else
                {
                    return;
                }

            }


            // Reached when the dynamic settings came from the cache or a request was made, even if
            // that request returned null; it then navigates by the intro flag.
            GetHasSeenIntro();

        }

        #endregion

        private void SetHasSeenIntro()
        {
            // The flag is kept per user, so user 42 writes HasSeenIntro_42, and another user on
            // the same device still sees the intro.
            Preferences.Set("HasSeenIntro_" + Settings.oSession.Session.UsersId.ToString(), true);
        }

        private void GetHasSeenIntro()
        {
            // A missing key reads as false, which sends a user who never saw the intro to it.
            bool hasseenintro = Preferences.Get("HasSeenIntro_" + Settings.oSession.Session.UsersId.ToString(), false);
            ValidadIntro(hasseenintro);
        }

        private async void SetHasSeenFeedback(int count)
        {
            // Stored in the persistent LocalMachine cache, unlike the settings, which live only in
            // memory; callers do not wait for the write.
            await BlobCache.LocalMachine.InsertObject<int>("HasSeenFeedback_" + Settings.oSession.Session.UsersId.ToString(), count);
        }

        protected async void HasSeenFeedback()
        {
            try
            {
                // A missing key reaches the subscription's error callback, which shows feedback as
                // count 0; the catch covers only exceptions thrown while setting up the call. The
                // value read is passed to ShowFeedback, which writes it back.
                BlobCache.LocalMachine.GetObject<int?>("HasSeenFeedback_" + Settings.oSession.Session.UsersId.ToString()).Subscribe(x => ShowFeedback(x), ex => ShowFeedback(0));
            }
            catch (KeyNotFoundException e)
            {
                ShowFeedback(0);
            }
        }


        protected async void GetEmployeeAddressInfo()
        {

            RequestionEmployeeAddress request = new RequestionEmployeeAddress();
            request.EE_ER_XREFID = Settings.oSession.Session.Ee_Er_XrefId;
            request.UserId = Settings.oSession.Session.UsersId;
            // Offline, the method returns after IsNetWorkAvailable has raised its error, and no
            // request is sent.
            if (!IsNetWorkAvailable())
            {
                return;
            }
            var response = await httpService.GetEmployeeAddress(request);
            // Only the job title from the response is kept, in the shared Settings.
            Settings.jobTitle = response.JobTitle;
        }


        public override void Start()
        {
            base.Start();

            // Takes a snapshot of connectivity at start; this class does not refresh these
            // properties afterwards.
            IsCellular = Connectivity.IsCellular;
            IsWifi = Connectivity.IsWifi;
            IsConnected = Connectivity.IsConnected;

            // The IsDeviceInfoSet flag in Settings makes the first view model to start copy the
            // device details; later ones skip this block.
            if (!Settings.IsDeviceInfoSet)
            {
                Settings.DeviceId = DeviceInfo.DeviceId;
                Settings.DeviceType = DeviceInfo.DeviceType.ToString();
                Settings.FirmwareVersion = DeviceInfo.FirmwareVersion;
                Settings.HardwareVersion = DeviceInfo.HardwareVersion;
                Settings.IsTablet = DeviceInfo.IsTablet;
                Settings.LanguageCode = DeviceInfo.LanguageCode;
                Settings.Manufacturer = DeviceInfo.Manufacturer;
                Settings.Name = DeviceInfo.Name;
                Settings.Orientation = DeviceInfo.Orientation.ToString();
                Settings.TimeZone = DeviceInfo.TimeZone;
                Settings.TimeZoneOffset = DeviceInfo.TimeZoneOffset;
                Settings.TotalMemory = DeviceInfo.TotalMemory;
                Settings.IsDeviceInfoSet = true;
            }

        }

        public void ShowToastMessage(string msg)
        {
            toastService.DisplayMessage(msg);
        }

        public void ShowErrorMessage(string msg, Exception e = null)
        {
            toastService.DisplayError(msg);
        }

        private async Task DoResolveHostCommand()
        {
            // The reachability check is cancelled after one minute; the result, true or false,
            // goes into HostResolved.
            var cts = new System.Threading.CancellationTokenSource(TimeSpan.FromMinutes(1));
            HostResolved = await Connectivity.GetHostReachableAsync(HostName, cts.Token);
        }

        /// <summary>
        /// Empty hook for subclasses to override.
        /// </summary>
        public virtual void RefreshData()
        {

        }

        public void ValidadIntro(bool? hasSeenIntro)
        {
            // GetHasSeenIntro always passes a value; a null argument would throw on .Value.
            if (hasSeenIntro.Value)
            {
                // Seen: the root is reset to RootViewModel with no panel selected.
                ShowViewModel<RootViewModel>(panel: PanelEnum.None, resetRootViewController: true);
            }
            else
            {
                // The flag is saved before navigating, so the intro appears only once per user ID.
                SetHasSeenIntro();
                ShowViewModel<IntroListViewModel>();
            }

        }

        public void ShowFeedback(int? count)
        {

            // Only a stored count of exactly 1 turns IsFeedBack on; 0, 2 or any other value turns
            // it off, and a null count throws here.
            if (count.Value == 1) { IsFeedBack = true; } else { IsFeedBack = false; }


            try
            {
                // Writes the same count back; since SetHasSeenFeedback is async void, this catch
                // sees only errors raised before its first await.
                SetHasSeenFeedback(count.Value);
            }
            catch (Exception e)
            {
            }
        }


        public void ShowViewModel<TViewModel>(PanelEnum panel, bool resetRootViewController = false, object parameterValuesObject = null, IMvxBundle presentationBundle = null) where TViewModel : IMvxViewModel
        {

            // The reset hint is sent before navigating; panel matters only when a reset is
            // requested.
            if (resetRootViewController)
            {
                this.navigationService.ChangePresentation(new PanelResetRootPresentationHint(panel));
            }

            if (parameterValuesObject != null)
            {
                // Builds the Dictionary<string, string> parameter from the object's declared
                // public instance members only; presentationBundle is passed only on this path.
                var dict = parameterValuesObject.AsDictionary(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
                this.navigationService.Navigate<Dictionary<string, string>>(typeof(TViewModel), dict, presentationBundle);
            }
            else
            {
                // Without a parameter object, the view model is opened with no parameter.
                this.ShowViewModel<TViewModel>();
            }

        }

        /// <summary>
        /// Follows the same reset-then-navigate order, but the parameter keeps its type and goes to
        /// the Type-based overload below.
        /// </summary>
        public void ShowViewModel<TViewModel, TParameter>(PanelEnum panel, TParameter parameterValuesObject, bool resetRootViewController, IMvxBundle presentationBundle = null) where TViewModel : IMvxViewModel
        {
            if (resetRootViewController)
            {
                this.navigationService.ChangePresentation(new PanelResetRootPresentationHint(panel));
            }
            if (parameterValuesObject != null)
            {
                this.ShowViewModel<TParameter>(typeof(TViewModel), parameterValuesObject);
            }
            else
            {
                this.ShowViewModel<TViewModel>();
            }

        }


        /// <summary>
        /// Navigates by a runtime Type, so the target need not be known at compile time.
        /// </summary>
        public void ShowViewModel<TParameter>(Type viewModelType, TParameter item)
        {
            this.navigationService.Navigate<TParameter>(viewModelType, item);
        }

        public void ShowViewModel<TViewModel>(INavigationData item) where TViewModel : IMvxViewModel
        {

            this.navigationService.Navigate<INavigationData>(typeof(TViewModel), item);
        }

        public void ShowViewModel<TViewModel>() where TViewModel : IMvxViewModel
        {
            this.navigationService.Navigate<TViewModel>();
        }

        public void Close<TViewModel>(TViewModel vm) where TViewModel : IMvxViewModel
        {
            navigationService.Close(vm);
        }

        /// <summary>
        /// Does not close this view model; it resets the root to RootViewModel with no panel, and
        /// CloseCommand runs this.
        /// </summary>
        public void Close()
        {
            ShowViewModel<RootViewModel>(panel: PanelEnum.None, resetRootViewController: true);
        }

        //Do our validations for the current check
        public bool IsNetWorkAvailable()
        {
            // Reads Connectivity live rather than the IsConnected snapshot, and reports being
            // offline through Error as a side effect.
            if (!Connectivity.IsConnected)
            {
                // WithoutError is set to false first, so this error and later ones always show.
                WithoutError = false;
                Error = "No network available. Please check your network!";

                // Raised again because SetProperty stays silent when the same message is already
                // stored.
                RaisePropertyChanged(() => Error);
                return false;
            }

            return true;
        }

        #region Properties
        //Used to display an error message if there is one
        public string Error
        {
            get
            {
                return _error;
            }

            set
            {

                // Every assignment reaches the toast service unless WithoutError is true, even
                // when the text is unchanged.
                SetProperty(ref _error, value);
                if (!WithoutError) { ShowErrorMessage(Error); }
            }
        }

        //Set WithoutError=True for not displaying error messages on the view
        public bool WithoutError
        {
            get { return _WithoutError; }
            set { SetProperty(ref _WithoutError, value); }
        }
        //Set IsShowToast=True to get a popup on the device about the view updating
        public virtual bool IsShowToast
        {
            get { return _isShowToast; }
            set
            {
                _isShowToast = value;
                RaisePropertyChanged(() => IsShowToast);
            }
        }

        public bool IsFeedBack
        {
            get { return _isFeedBack; }
            set
            {
                _isFeedBack = value;
                RaisePropertyChanged(() => IsFeedBack);
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                // Created on first read and reused afterwards.
                _closeCommand = _closeCommand ?? new MvxCommand(Close);
                return _closeCommand;
            }
        }

        #endregion

        public void CheckSessionExpiration()
        {
            // Opens the login screen flagged as session-expired, without resetting the root;
            // nothing happens while the session is valid.
            if (Settings.IsSessionExpired)
                ShowViewModel<LoginViewModel>(new NavigationDataUpgradeApp { IsSessionExpired = true });
        }

        public void RedirectToLogin()
        {
            // Always opens the login screen, flagged as idle-timed-out.
            ShowViewModel<LoginViewModel>(new NavigationDataUpgradeApp { IsIdleTimedOut = true });
        }
    }




}

/*
 * Acts as the shell view model that owns the menu and home child view models and sends navigation
 * requests to the other screens. The constructor builds both children with the services it
 * receives, stores itself in Settings.RootVM and wires ShowMenuCommand to the navigation service.
 * Each Show method opens one view model through ShowViewModel. DoSignout clears the sign-in flags,
 * raises SignoutSelected, waits for the logout call, and then drops the session and shows the
 * login screen. The push-device methods build a PushDevice from the current session and pass it
 * straight to the service.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Cheesebaron.MvxPlugins.Connectivity;
using Cheesebaron.MvxPlugins.DeviceInfo;
using Peldevia.myleave.SharedLib.Functions;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Services;
using Peldevia.myleave.SharedLib.ViewModels.Demo;
using System;
using System.Threading.Tasks;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    public class RootViewModel : BaseViewModel
    {
        /// <summary>
        /// Used for the logout and push-device calls; the same instance also goes to the base class
        /// and to both child view models.
        /// </summary>
        private readonly IService _httpService;
        /// <summary>
        /// Typed as BaseViewModel, so any view model can be placed here; the constructor puts a
        /// HomeViewModel in it.
        /// </summary>
        private BaseViewModel _home;
        private MenuViewModel _menu;
        public IMvxAsyncCommand ShowMenuCommand { get; private set; }
        public event EventHandler UpdateViewClientHandler;
        public event EventHandler SignoutSelected;

        public RootViewModel(IService HttpService, IConnectivity DeviceConnectivity, IDeviceInfo deviceInfo, IMvxPeldeviaToastService ToastService)
            : base(HttpService, DeviceConnectivity, deviceInfo)
        {
            _httpService = HttpService;
            Menu = new MenuViewModel(HttpService, DeviceConnectivity, deviceInfo);
            Home = new HomeViewModel(HttpService, DeviceConnectivity, deviceInfo, ToastService);
            Settings.RootVM = this;

            PageTitle = "MY LEAVE";
            ShowMenuCommand = new MvxAsyncCommand(NavigateToMenuAsync);
        }

        private Task NavigateToMenuAsync()
        {
            // Returning the navigation task lets the async command await the whole navigation, not
            // just its start.
            return navigationService.Navigate<MenuViewModel>();
        }

        /// <summary>
        /// navData must not be null, because IsFeedBack is read without a check.
        /// </summary>
        public void Init(NavigationDataString navData)
        {
            if (navData.IsFeedBack)
            {
                HasSeenFeedback();
            }
        }

        public BaseViewModel Home
        {
            get { return _home; }
            set { _home = value; RaisePropertyChanged(() => Home); }
        }

        public MenuViewModel Menu
        {
            get { return _menu; }
            set { _menu = value;RaisePropertyChanged(() => Menu); }
        }

        public override void Start()
        {
            base.Start();
        }
        /// <summary>
        /// Because this is async void, callers such as DoLogout get control back at the first
        /// await, before the logout call finishes.
        /// </summary>
        public async void DoSignout()
        {
            // The flags are set and SignoutSelected is raised before the server call, so listeners
            // react at once, whatever the logout call then does.
            Settings.IsSignedOut = true;
            Settings.LoggedIn = false;
            if (SignoutSelected != null)
                SignoutSelected(this, EventArgs.Empty);
            // Settings.oSession must still be set here; it is cleared only after the logout task
            // completes.
            var t = _httpService.Logout(Settings.oSession.Session.UsersId);
            await t;
            // After an await that returns, the task is always completed, so this branch runs
            // whenever Logout does not throw.
            if (t.IsCompleted)
            {
                Settings.oSession = null;

                // On phones this view model closes itself before the login screen opens; on
                // tablets it stays open.
                if (DeviceInfo.DeviceType != DeviceType.Tablet)
                    this.Close(this);

                this.ShowViewModel<LoginViewModel>();
            }
        }
        public void ShowBrowse()
        {
            this.ShowViewModel<BrowseViewModel>();
        }

        public void ShowFriends()
        {
            this.ShowViewModel<FriendsViewModel>();
        }

        public void ShowInbox()
        {
            this.ShowViewModel<InboxViewModel>();
        }

        public void ShowFeedback()
        {
            this.ShowViewModel<FeedbackViewModel>();
        }

        public void ShowSettings()
        {
            this.ShowViewModel<SettingsViewModel>();
        }

        public void ShowLeaveInbound()
        {
            this.ShowViewModel<BlankViewModel>();
        }

        public void ShowHome()
        {
            this.ShowViewModel<BlankViewModel>();
        }

        public void ShowDocUpload()
        {
            this.ShowViewModel<DocUploadViewModel>();
        }
       
        public void DoLogout()
        {
            DoSignout();
        }

        public void ShowAccountBalance()
        {
            this.ShowViewModel<AccountBalanceViewModel>();
        }

        public void ShowAccountInfo()
        {
            this.ShowViewModel<AccountInformationViewModel>();
        }

        /// <summary>
        /// Sends a registration at most once while Settings.IsNewDeviceRegistration is set. The
        /// flag is cleared before the call, so a repeat call sends nothing until the flag is set
        /// again.
        /// </summary>
        public async void RegisterDeviceId(string deviceToken, int deviceType)
        {
            if (Settings.IsNewDeviceRegistration)
            {
                    Settings.IsNewDeviceRegistration = false;

                    RegisterDevice(new PushDevice
                    {
                        ActiveFlag = 1,
                        ApplicationId = 2002,
                        CreateDate = DateTime.Now,
                        DeviceType = deviceType,
                        DeviceId = DeviceInfo.Name,
                        UsersId = Settings.oSession.Session.UsersId,
                        Token = deviceToken
                    });
            }
        }

        /// <summary>
        /// Reads and clears the same flag as RegisterDeviceId, so after either method runs, the
        /// other sends nothing until the flag is set again.
        /// </summary>
        public async void RevokeDeviceId(string deviceToken, int deviceType)
        {
            if (Settings.IsNewDeviceRegistration)
            {
                    Settings.IsNewDeviceRegistration = false;

                    RevokeDeviceToken(new PushDevice
                    {
                        ActiveFlag = 1,
                        ApplicationId = 2002,
                        DeviceType = deviceType,
                        DeviceId = DeviceInfo.Name,
                        UsersId = Settings.oSession.Session.UsersId,
                        Token = deviceToken
                    });
            }
        }

        /// <summary>
        /// The service task is neither awaited nor returned, so the caller cannot tell when, or
        /// whether, the call finished.
        /// </summary>
        public void RegisterDevice(PushDevice device)
        {
            _httpService.RegisterDevice(device);
        }

        public void RevokeDeviceToken(PushDevice device)
        {
             _httpService.RevokeDeviceToken(device);
        }
    }
}

/*
 * Drives the settings screen that turns biometric sign-in on or off, and a change sticks only
 * after a successful fingerprint or device authentication. ToggleChecked reads and writes the
 * inherited IsBiometricsEnabled. AuthenticateAsync receives the state the user chose and runs the
 * Plugin.Fingerprint dialog with a ten-second cancellation token. It then passes the result to
 * SetResultAsync, which keeps the new state on success or flips the toggle back and shows a toast.
 * The menu and close commands are created on first read and then reused.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using Cheesebaron.MvxPlugins.Connectivity;
using Cheesebaron.MvxPlugins.DeviceInfo;

using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Validation;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Services;
using System.Threading;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    public class SettingsBiometricsViewModel : BaseViewModel
    {
        private readonly IService _httpService;
        /// <summary>
        /// Shows the cancellation and mismatch messages.
        /// </summary>
        private IMvxPeldeviaToastService toastService;
        private IValidator validator;

        private MvxCommand _MenuButtonSelectedCommand;
        private MvxCommand _closeCommand;

        public event EventHandler UpdateViewClientHandler;

        public
        SettingsBiometricsViewModel(
      IService HttpService,
      IConnectivity DeviceConnectivity,
      IDeviceInfo DeviceInfo,
      IValidator Validator,
      IMvxPeldeviaToastService ToastService)
            : base(HttpService, DeviceConnectivity, DeviceInfo)
        {
            _httpService = HttpService;
            toastService = ToastService;
            IsShowToast = true;
        }

        public void ReloadState(SavedState savedState)
        {
        }
        public event EventHandler MenuButtonSelected;
        public ICommand MenuSelectedCommand
        {
            get
            {
                // Created once on first read, so every binding gets the same command; the event is
                // raised only when a handler is attached.
                _MenuButtonSelectedCommand = _MenuButtonSelectedCommand ??
                    new MvxCommand(() =>
                    {
                        if (MenuButtonSelected != null)
                            MenuButtonSelected(this, EventArgs.Empty);
                    });
                return _MenuButtonSelectedCommand;
            }
        }
        public ICommand CloseCommand
        {
            get
            {
                _closeCommand = _closeCommand ?? new MvxCommand(Close);
                return _closeCommand;
            }
        }

        private async void Close()
        {
            this.Close(this);
        }

        /// <summary>
        /// Backed by IsBiometricsEnabled, so assigning it changes that setting directly and raises
        /// ToggleChecked for the view.
        /// </summary>
        public bool ToggleChecked
        {
            get { return IsBiometricsEnabled; }
            set
             {
                IsBiometricsEnabled = value;
                RaisePropertyChanged(() => ToggleChecked);
            }
        }

        /// <summary>
        /// Holds the token source of the latest attempt; each attempt replaces it.
        /// </summary>
        CancellationTokenSource _cancel;

        public async void AuthenticateAsync(bool isToggleChecked)
        {
            // When biometrics are unavailable nothing happens, and the toggle keeps whatever value
            // the view set.
            if(IsBiometricsAvailable)
            {
                // Cancel authentication after 10 seconds; the previous attempt's source is
                // released first
                _cancel?.Dispose();
                _cancel = new CancellationTokenSource(TimeSpan.FromSeconds(10));

                string authReason = "Verify biometrics data to be used with " + AuthUsername;
                const string authCancelTitle = "Cancel";
                const string authFallbackTitle = "Use PassCode";
                const string authMovedTooFast = "Please slow down.";

                // The first argument is the dialog title; AllowAlternativeAuthentication lets the
                // platform accept the device passcode instead of biometrics.
                var crossConfig = new AuthenticationRequestConfiguration("MyLeave", authReason)
                {
                    HelpTexts = { MovedTooFast = authMovedTooFast },
                    CancelTitle = authCancelTitle,
                    FallbackTitle = authFallbackTitle,
                    AllowAlternativeAuthentication = true
                };

                var result = await CrossFingerprint.Current.AuthenticateAsync(crossConfig, _cancel.Token);
                // The token fires after ten seconds. The toggle is then set to the opposite of the
                // requested state and the result is ignored: a request to enable (true) leaves
                // ToggleChecked false.
                if(_cancel.Token.IsCancellationRequested)
                {
                    ToggleChecked = !isToggleChecked;
                    toastService.DisplayToast("Biometrics have been canceled.");
                    return;
                }

                await SetResultAsync(result, isToggleChecked);                
            }
        }

        /// <summary>
        /// Contains no await, so it completes synchronously. A failed result, including one where
        /// the user cancels the dialog, reverts ToggleChecked and shows the mismatch toast.
        /// </summary>
        private async Task SetResultAsync(FingerprintAuthenticationResult result, Boolean isToggleChecked)
        {
            if (result.Authenticated)
            {                                
                IsBiometricsEnabled = isToggleChecked;                                
            }
            else
            {
                ToggleChecked = !isToggleChecked;
                toastService.DisplayToast("Biometrics data don't match.");
            }
        }        
    }
}

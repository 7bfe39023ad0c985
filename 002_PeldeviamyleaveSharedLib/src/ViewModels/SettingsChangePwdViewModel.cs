/*
 * Lets the signed-in user change the password. The view binds the current, new and repeated
 * password fields, and ChangePwdCommand runs ChangePassword. That method checks connectivity, then
 * that the two new entries match, then the Required rules through the validator, and only then
 * sends an UpdatePasswordRequest. On success it stores the encrypted new password in AuthPassword,
 * shows a toast and navigates to SettingsViewModel; if the server refuses, the returned message is
 * shown. Close wipes all three fields and the error message before closing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

using Cheesebaron.MvxPlugins.Connectivity;
using Cheesebaron.MvxPlugins.DeviceInfo;

using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Validation;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Peldevia.myleave.SharedLib.Functions;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Services;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    public class SettingsChangePwdViewModel : BaseViewModel
    {
        private readonly IService httpService;
        private IMvxPeldeviaToastService toastService;
        private IValidator validator;

        

        private MvxCommand _MenuButtonSelectedCommand;
        /// <summary>
        /// While this is false, each assignment to Error also shows the message through
        /// ShowErrorMessage.
        /// </summary>
        private bool _WithoutError = false;
        private bool _IsSoftkeyShowed = false;

        private string _txtPassword;
        private string _retxtPassword;
        private string _oldtxtPassword;

        private MvxCommand _closeCommand;
        private MvxCommand _changePwdCommand;

        private string _error = string.Empty;

        private string errorMessage;

        public
        SettingsChangePwdViewModel(
      IService HttpService,
      IConnectivity DeviceConnectivity,
      IDeviceInfo DeviceInfo,
      IValidator Validator,
      IMvxPeldeviaToastService ToastService)
            : base(HttpService, DeviceConnectivity, DeviceInfo)
        {
            httpService = HttpService;
            toastService = ToastService;
            validator = Validator;
            
            IsShowToast = true;

            ErrorMessage = "";
            Isloading = false;
        }

        public event EventHandler MenuButtonSelected;
        public ICommand MenuSelectedCommand
        {
            get
            {
                _MenuButtonSelectedCommand = _MenuButtonSelectedCommand ??
                    new MvxCommand(() =>
                    {
                        if (MenuButtonSelected != null)
                            MenuButtonSelected(this, EventArgs.Empty);

                    });
                return _MenuButtonSelectedCommand;
            }
        }

        public string Error
        {
            get { return _error; }
            set
            {
                // you can "tap" into the set of a property to raise a property changed event for other properties
                RaisePropertyChanged(() => Error);

                // do the normal things you would do here...
                SetProperty(ref _error, value, nameof(Error));

                // ChangePassword assigns Error before it sets WithoutError to false, so the
                // message shows only if the flag was already false at that moment; it starts
                // false.
                if(WithoutError == false) {
                    ShowErrorMessage(Error, null);
                }
            }
        }
        public bool WithoutError
        {
            get { return _WithoutError; }
            set { SetProperty(ref _WithoutError, value, ("WithoutError")); }
        }

        public bool IsSoftkeyShowed
        {
            get { return _IsSoftkeyShowed; }
            set { SetProperty(ref _IsSoftkeyShowed, value, ("IsSoftkeyShowed")); }
        }

        /// <summary>
        /// validator.Validate(this) in ChangePassword checks these Required attributes, and their
        /// text becomes the reported error.
        /// </summary>
        [Required("This field is required (password).")]
        public string TxtPassword
        {
            get { return _txtPassword; }
            set { _txtPassword = value; RaisePropertyChanged(() => TxtPassword); }
        }

        [Required("This field is required (password 2).")]
        public string ReTxtPassword
        {
            get { return _retxtPassword; }
            set { _retxtPassword = value; RaisePropertyChanged(() => ReTxtPassword); }
        }

        [Required("This field is required (current Password).")]
        public string OldTxtPassword
        {
            get { return _oldtxtPassword; }
            set { _oldtxtPassword = value; RaisePropertyChanged(() => OldTxtPassword); }
        }

        public ICommand CloseCommand
        {
            get
            {
                _closeCommand = _closeCommand ?? new MvxCommand(Close);
                return _closeCommand;
            }
        }

        /// <summary>
        /// The fields are cleared before closing so the old passwords are not left on this
        /// instance.
        /// </summary>
        private async void Close()
        {
            TxtPassword = "";
            ReTxtPassword = "";
            OldTxtPassword = "";
            ErrorMessage = "";
            this.Close(this);
        }

        public IMvxCommand ChangePwdCommand
        {
            get
            {
                _changePwdCommand = _changePwdCommand ?? new MvxCommand(ChangePassword);
                return _changePwdCommand;
            }
        }

        private async void ChangePassword()
        {
            // Isloading is turned on first and is turned off again on each early return and at the
            // end of a completed request.
            Isloading = true;
            LoadingMessage = "Saving Changes.";

            if (!IsConnected)
            {
                Error = "No network available. Please check your network!";
                WithoutError = false;
                RaisePropertyChanged(() => Error);

                Isloading = false;
                return;
            }

            // The mismatch test is skipped when the new password is empty, which leaves that case
            // to the Required check. For example, "" against "x" passes here and then fails
            // validation on TxtPassword.
            if (String.Compare(TxtPassword, ReTxtPassword) != 0 && !string.IsNullOrEmpty(TxtPassword))
            {
                Error = "These two password do not match";
                WithoutError = false;
                RaisePropertyChanged(() => Error);

                // The mismatch is reported under the RegEmail key, with the same text as Error.
                List<KeyValuePair<string, string>> errs = new List<KeyValuePair<string, string>>();
                errs.Add(new KeyValuePair<string, string>("RegEmail", Error));
                toastService.DisplayErrors(errs);

                Isloading = false;

                return;
            }

            var errorCollection = validator.Validate(this);
            
            if (!errorCollection.IsValid)
            {
                toastService.DisplayErrors(errorCollection);
                Isloading = false;
                return;
            }

            UpdatePasswordRequest request = new UpdatePasswordRequest();
            request.NewPassword = TxtPassword;
            request.OldPassword = OldTxtPassword;
            request.UserId = Settings.oSession.Session.UsersId;
            // A second connectivity check; when it fails, the method just ends the loading state
            // and returns.
            if (!IsNetWorkAvailable())
            {
                Isloading = false;
                return;
            }
            // The task is started here and awaited inside the try, so a failed request is caught
            // instead of escaping this async void method.
            var result = httpService.UpdatePassword(request);
            ActionresponseStates results;
            try
            {
                results = await result;
            }
            catch (Exception ex)
            {
                // A request that fails ends the loading state with a message.
                ShowErrorMessage("Please contact Admin or check your network", ex);
                Isloading = false;
                return;
            }
            // A task that has been awaited without throwing is complete, so this branch runs each
            // time the request returns.
            if (result.IsCompleted)
            {
                // Session expiry is checked before the result is used.
                CheckSessionExpiration();

                if (results.IsSuccessful)
                {
                    // The new password is stored in encrypted form only after the server accepts
                    // it, so a refusal keeps the previously stored value.
                    AuthPassword = Functions.functions.Encrypt(TxtPassword);
                    toastService.DisplayToast("Settings Saved");
                    this.ShowViewModel<SettingsViewModel>();
                }
                else
                {
                    List<KeyValuePair<string, string>> errs = new List<KeyValuePair<string, string>>();
                    errs.Add(new KeyValuePair<string, string>("SettingsError", results.Msg));
                    toastService.DisplayErrors(errs);
                }
                Isloading = false;
            }
        }

        /// <summary>
        /// The change is raised after the field is assigned, so a listener reads the new text.
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; RaisePropertyChanged(() => ErrorMessage); }
        }

    }
}

/*
 * Loads and saves the user's notification preferences along with the contact email addresses shown
 * on the settings screen. The constructor clears every field and starts GetAllEmailContact, which
 * fills the four email properties and then starts GetPreferences. GetPreferences copies the
 * server's preference string into both NotificationList and PreferencetoSave. SaveSettingsCommand
 * runs SetPreferences, which sends PreferencetoSave back with the session's user id. The loaders
 * are async void and are not awaited, so the constructor returns before any data arrives.
 */
using System;
using System.Windows.Input;

using Cheesebaron.MvxPlugins.Connectivity;
using Cheesebaron.MvxPlugins.DeviceInfo;

using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Validation;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Services;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    public class SettingsNotificationsViewModel : BaseViewModel
    {
        private readonly IService _httpService;
        private IMvxPeldeviaToastService toastService;
        private IValidator validator;

        
        private MvxCommand _MenuButtonSelectedCommand;
        private MvxCommand _closeCommand;
        private MvxCommand _SaveSettingsCommand;
        
        private string _WorkEmail;
        private string _PersonalEmail;
        private string _UserEmail;
        private string _SecondaryEmail;

        /// <summary>
        /// Holds the preference string as loaded; PreferencetoSave starts as a copy of it and is
        /// the value that gets saved.
        /// </summary>
        private string _NotificationList;
        private string _PreferencetoSave;

        public event EventHandler UpdateViewClientHandler;

        public
        SettingsNotificationsViewModel(
      IService HttpService,
      IConnectivity DeviceConnectivity,
      IDeviceInfo DeviceInfo,
      IValidator Validator,
      IMvxPeldeviaToastService ToastService)
            : base(HttpService, DeviceConnectivity, DeviceInfo)
        {
            _httpService = HttpService;

            NotificationList = "";
            PreferencetoSave = "";
            toastService = ToastService;
            

            PersonalEmail = "";
            UserEmail = "";
            WorkEmail = "";
            SecondaryEmail = "";
            
            IsShowToast = true;

            // Started without awaiting, so the results arrive later through property changes.
            GetAllEmailContact();
        }

        public void ReloadState(SavedState savedState)
        {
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
        public ICommand CloseCommand
        {
            get
            {
                _closeCommand = _closeCommand ?? new MvxCommand(Close);
                return _closeCommand;
            }
        }

        public IMvxCommand SaveSettingsCommand
        {
            get
            {
                _SaveSettingsCommand = _SaveSettingsCommand ?? new MvxCommand(SetPreferences);
                return _SaveSettingsCommand;
            }
        }

        /// <summary>
        /// Clears every loaded value before closing, so nothing from this user stays on the
        /// instance.
        /// </summary>
        private async void Close()
        {
            NotificationList = "";
            PreferencetoSave = "";
            PersonalEmail = "";
            UserEmail = "";
            WorkEmail = "";
            SecondaryEmail = "";
            this.Close(this);
        }
        public string WorkEmail
        {
            get { return _WorkEmail; }
            set { _WorkEmail = value; RaisePropertyChanged(() => WorkEmail); }
        }
        public string PersonalEmail
        {
            get { return _PersonalEmail; }
            set { _PersonalEmail = value; RaisePropertyChanged(() => PersonalEmail); }
        }
        public string UserEmail
        {
            get { return _UserEmail; }
            set { _UserEmail = value; RaisePropertyChanged(() => UserEmail); }
        }
        public string SecondaryEmail
        {
            get { return _SecondaryEmail; }
            set { _SecondaryEmail = value; RaisePropertyChanged(() => SecondaryEmail); }
        }
        
        public string NotificationList
        {
            get { return _NotificationList; }
            set
            {
                _NotificationList = value;
                RaisePropertyChanged(() => NotificationList);
            }
        }

        public string PreferencetoSave
        {
            get { return _PreferencetoSave; }
            set
            {
                _PreferencetoSave = value;
                RaisePropertyChanged(() => PreferencetoSave);
            }
        }

        private async void GetPreferences()
        {
            try
            {
                RequestPreferences Rt = new RequestPreferences();
                Rt.UserId = Settings.oSession.Session.UsersId;
                var task = _httpService.GetPreferenceNotification(Rt);
                var response = await task;
                // A failed request jumps to the catch and leaves both preference properties
                // unchanged.
                if (task.IsCompleted)
                {
                    CheckSessionExpiration();

                    NotificationList = response.Preference;
                    // Both start equal, so saving with no change sends back the loaded string.
                    PreferencetoSave = NotificationList;
                }

            }
            catch (Exception ex)
            {
                ShowErrorMessage("Please contact Admin or check your network", ex);
            }
        }

        private async void SetPreferences()
        {
            // The loading flag is cleared both when the request completes and when it fails.
            Isloading = true;
            LoadingMessage = "Saving Changes.";
            try
            {
                RequestPreferences rt = new RequestPreferences();
                rt.UserId = Settings.oSession.Session.UsersId;
                rt.Preference = PreferencetoSave;

                var task = _httpService.SetPreferenceNotification(rt);
                var results = await task;
                if (task.IsCompleted)
                {
                    CheckSessionExpiration();

                    Isloading = false;

                    // A refused save shows nothing; only a successful save shows a message.
                    if (results.IsSuccessful)
                    {
                        toastService.DisplayMessage("Settings Saved");
                    }
                }
            }
            catch (Exception ex)
            {
                ShowErrorMessage("Please contact Admin or check your network", ex);
                Isloading = false;
            }
        }

        private async void GetAllEmailContact()
        {
            // This loading flag is cleared once the emails arrive, before GetPreferences finishes,
            // because that call is not awaited.
            Isloading = true;
            LoadingMessage = "Loading. Please wait.";
            try
            {
                // Any exception here, including one from a missing session, lands in the catch,
                // which only clears the loading flag and shows no message.
                var task = _httpService.GetContactEmails(Settings.oSession.Session.UsersId.ToString());

                var results = await task;
                if (task.IsCompleted)
                {
                    CheckSessionExpiration();

                    PersonalEmail = results.PersonalEmail;
                    UserEmail = results.UserEmail;
                    WorkEmail = results.WorkEmail;
                    SecondaryEmail = results.UserSecondaryEmail;
                    
                    // Runs only after the emails have loaded, so a failed email request also skips
                    // the preferences.
                    GetPreferences();

                    Isloading = false;
                }
            }
            catch (Exception)
            {
                Isloading = false;
            }
        }
    }
}

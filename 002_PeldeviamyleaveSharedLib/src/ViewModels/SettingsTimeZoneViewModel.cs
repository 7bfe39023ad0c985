/*
 * Backs a settings screen where the user picks a named time zone offset and saves it. The
 * constructor seeds a fixed table of names to hour offsets and preselects the entry matching the
 * session's current offset. Because TxtCurrentTimeZone and TxtPickerTimeZone share one backing
 * field, that preselection also fills the picker value. ChangeTimeZoneCmd checks connectivity and
 * the picker value, then sends the chosen offset with the user id to the HTTP service. On success
 * it writes the offset back to the session, while CloseCommand clears both values and closes the
 * view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Cheesebaron.MvxPlugins.Connectivity;
using Cheesebaron.MvxPlugins.DeviceInfo;
using MvvmCross.Commands;
using MvvmCross.Plugin.Validation;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Services;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    public class SettingsTimeZoneViewModel : BaseViewModel
    {
        #region Data

        readonly IService _httpService;
        private IMvxPeldeviaToastService toastService;
        private MvxCommand _MenuButtonSelectedCommand { get; set; }
        private string _error = string.Empty;
        private bool _WithoutError;


        #endregion

        #region Methods

        public event EventHandler UpdateViewClientHandler;
        public event EventHandler MenuButtonSelected;
        public ICommand MenuSelectedCommand
        {
            get
            {
                // Built once on first read and reused afterwards; the action raises
                // MenuButtonSelected only when something has subscribed.
                _MenuButtonSelectedCommand = _MenuButtonSelectedCommand ?? new MvxCommand(() =>
                {
                    if (MenuButtonSelected != null)
                        MenuButtonSelected(this, EventArgs.Empty);

                });

                return _MenuButtonSelectedCommand;
            }
        }

        #endregion
        #region ctor
        public SettingsTimeZoneViewModel(IService HttpService, IConnectivity DeviceConnectivity, IDeviceInfo DeviceInfo, IValidator Validator,IMvxPeldeviaToastService ToastService) : base(HttpService, DeviceConnectivity, DeviceInfo)
        {
            _httpService = HttpService;
            IsShowToast = true;
            toastService = ToastService;
            TxtPickerTimeZone = "";
            // Maps display names to hour offsets stored as positive numbers, e.g. "Eastern - ET"
            // to 5; these keys are the only values the picker may hold when saving.
            TimeZone = new Dictionary<string, int>
            {
                {"Hawaii-Aleutian - HADT", 10 },
                { "Alaska - AKT", 9 },
                { "Pacific - PT", 8 },
                { "Mountain - MT", 7 },
                { "Central - CT", 6 },
                { "Eastern - ET", 5 },
                { "Atlantic - AT", 4},
            };
            // Matches the session offset with either sign, so a stored 5 or -5 both select
            // "Eastern - ET"; when nothing matches, FirstOrDefault yields a default pair whose Key
            // is null. Setting this property also seeds the picker value.
            TxtCurrentTimeZone = TimeZone.FirstOrDefault(x => x.Value == Settings.oSession.Session.TimeZoneOffset || x.Value == -1 * Settings.oSession.Session.TimeZoneOffset).Key;
            Isloading = false;
        }


        public string Error
        {
            get => _error;
            // Stores the message and passes it to ShowErrorMessage unless WithoutError is true at
            // the moment of assignment.
            set
            {
                RaisePropertyChanged(() => Error);
                SetProperty(ref _error, value, nameof(Error));
                if (!WithoutError)
                {
                    ShowErrorMessage(Error, null);
                }
            }
        }

        public bool WithoutError
        {
            get { return _WithoutError; }
            set { SetProperty(ref _WithoutError, value, nameof(WithoutError)); }
        }

        #endregion
        #region ICommand Methods Region

        MvxCommand _closeCommand;
        public ICommand CloseCommand
        {
            get
            {
                // Created on first read; later reads return the same command instance.
                _closeCommand = _closeCommand ?? new MvxCommand(DoClose);
                return _closeCommand;
            }
        }

        /// <summary>
        /// Clears the current and picker values, then closes this view model.
        /// </summary>
        async void DoClose()
        {
            TxtPickerTimeZone = "";
            TxtCurrentTimeZone = "";
            this.Close(this);
        }

        MvxCommand _changeTimeZoneCmd;
        public IMvxCommand ChangeTimeZoneCmd
        {
            get
            {
                _changeTimeZoneCmd = _changeTimeZoneCmd ?? new MvxCommand(DoChangeTimeZoneCommand);
                return _changeTimeZoneCmd;
            }
        }
        async void DoChangeTimeZoneCommand()
        {
            LoadingMessage = "Saving Changes.";
            Isloading = true;
            int offset = 0;
            // Offline case reports the error and stops before validation or any request; since the
            // Error setter reads WithoutError when assigned, the message is shown only if
            // WithoutError is already false at that point.
            if (!IsConnected)
            {
                Error = "No network available. Please check your network!";
                WithoutError = false;
                RaisePropertyChanged(() => Error);
                Isloading = false;
                return;
            }
            // A null or empty picker value, e.g. when the constructor found no matching zone,
            // shows a validation toast instead of sending anything.
            if (string.IsNullOrEmpty(TxtPickerTimeZone))
            {
                var validationMessages = new List<KeyValuePair<string, string>>();
                validationMessages.Add(new KeyValuePair<string, string>("TimeZoneError", "Please select a Time Zone"));
                toastService.DisplayErrors(validationMessages);
                Isloading = false;
            }
            else
            {
                // The picker value must be one of the TimeZone keys; the dictionary indexer throws
                // for any other non-empty text.
                offset = TimeZone[TxtPickerTimeZone];
                var request = new TimeZoneOffsetRequest();
                request.TimeZoneOffset = offset;
                request.UserId = Settings.oSession.Session.UsersId;

                // Checked again just before the call; if it fails, loading is cleared and nothing
                // is sent.
                if (!IsNetWorkAvailable())
                {
                    Isloading = false;
                    return;
                }

                var updateTask = _httpService.UpdateTimeZoneOffset(request);

                var response = await updateTask;

                if (updateTask.IsCompleted)
                {
                    // Loading ends whether or not the call succeeded; only a successful response
                    // stores the positive offset that was sent, e.g. 5, in the session and
                    // confirms with a toast.
                    CheckSessionExpiration();
                    Isloading = false;
                    if (response.IsSuccessful)
                    {
                        Settings.oSession.Session.TimeZoneOffset = offset;
                        toastService.DisplayMessage("Settings Saved");
                    }
                }
            }
        }
        #endregion

        #region Ctrls
        private string _txtCurrentTimeZone;
        public string TxtCurrentTimeZone
        {
            get => _txtCurrentTimeZone;
            set
            {
                _txtCurrentTimeZone = value;
                // Also writes the picker's backing field, without a change notice for
                // TxtPickerTimeZone, so the picker starts at the current zone and saving unchanged
                // resends the current offset.
                _txtSelectedTimeZone = _txtCurrentTimeZone;
                RaisePropertyChanged(() => TxtCurrentTimeZone);
            }
        }

        private string _txtSelectedTimeZone;
        public string TxtPickerTimeZone
        {
            get =>_txtSelectedTimeZone;
            set
            {
                _txtSelectedTimeZone = value;
                RaisePropertyChanged(() => TxtPickerTimeZone);
            }
        }

        public Dictionary<string, int> TimeZone { get; }
        #endregion

      
    }
}

/*
 * Backs a settings screen that holds a login email address in EmailAddressLogin and raises a
 * change on each assignment, so the view stays in sync. It offers a menu command, which raises
 * MenuButtonSelected when a handler is attached, and a close command that closes this view model.
 * Nothing here sends the address to the service.
 */
using System;
using System.Windows.Input;

using Cheesebaron.MvxPlugins.Connectivity;
using Cheesebaron.MvxPlugins.DeviceInfo;

using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Peldevia.myleave.SharedLib.Services;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    public class SettingsChangeLoginIdViewModel : BaseViewModel
    {
        private readonly IService _httpService;

        private MvxCommand _MenuButtonSelectedCommand;
        private MvxCommand _closeCommand;
        public event EventHandler UpdateViewClientHandler;
        private string _emailAddressLogin;


        public
        SettingsChangeLoginIdViewModel(
      IService HttpService,
      IConnectivity DeviceConnectivity,
      IDeviceInfo deviceInfo)
            : base(HttpService, DeviceConnectivity, deviceInfo)
        {
            _httpService = HttpService;
        }

        public event EventHandler MenuButtonSelected;
        public ICommand MenuSelectedCommand
        {
            get
            {
                // Created on first read and then reused, so repeated bindings share one command.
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
        /// Holds whatever the view writes; no validation is applied here.
        /// </summary>
        public string EmailAddressLogin
        {
            get { return _emailAddressLogin; }
            set { _emailAddressLogin = value; RaisePropertyChanged(() => EmailAddressLogin); }
        }

    }
}

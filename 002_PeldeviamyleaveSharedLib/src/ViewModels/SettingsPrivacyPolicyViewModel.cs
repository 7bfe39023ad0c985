/*
 * Backs a static settings page that needs only navigation: a menu command that raises
 * MenuButtonSelected when a handler is attached, and a close command that closes this view model.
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
    public class SettingsPrivacyPolicyViewModel : BaseViewModel
    {
        private readonly IService _httpService;

        private MvxCommand _MenuButtonSelectedCommand;
        private MvxCommand _closeCommand;

        public event EventHandler UpdateViewClientHandler;

        public
        SettingsPrivacyPolicyViewModel(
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
                // Created on first read and cached, so repeated bindings share one command.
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

        /// <summary>
        /// Has no await, so it runs synchronously; this.Close(this) resolves to the overload that
        /// takes a view model, not to this parameterless method.
        /// </summary>
        private async void Close()
        {
            this.Close(this);
        }
    }
}

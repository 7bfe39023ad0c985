/*
 * Stores the HTTP, toast and validation services it is given, passes the toast service to the base
 * view model as well, and declares an UpdateViewClientHandler event for a view to subscribe to.
 */
using System;
using Peldevia.myleave.SharedLib.Services;
using MvvmCross.Plugin.Validation;
using Cheesebaron.MvxPlugins.Connectivity;
using Cheesebaron.MvxPlugins.DeviceInfo;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    public class FCMClientViewModel : BaseViewModel
    {
        public event EventHandler UpdateViewClientHandler;

        private readonly IService httpService;
        private IMvxPeldeviaToastService toastService;
        private IValidator validator;

        public FCMClientViewModel(IService HttpService, IConnectivity DeviceConnectivity, IDeviceInfo DeviceInfo, IValidator Validator, IMvxPeldeviaToastService ToastService)
            : base(HttpService, DeviceConnectivity, DeviceInfo, ToastService)
        {
            httpService = HttpService;
            toastService = ToastService;
            validator = Validator;
        }
    }
}

using System.Collections.Generic;
using Cheesebaron.MvxPlugins.Connectivity;
using Cheesebaron.MvxPlugins.DeviceInfo;
using MvvmCross;
using MvvmCross.Core;
using MvvmCross.Plugin.Validation;
using Peldevia.myleave.SharedLib;
using Peldevia.myleave.SharedLib.Services;

// The app keeps its state in statics (Settings, the IoC container), so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Peldevia.myleave.Tests
{
    /// <summary>
    /// Starts the shared library's App without a device, registering what the platform would supply;
    /// messages for the user go nowhere.
    /// </summary>
    public class HeadlessSetup : MvxSetup<App>
    {
        public static void Start()
        {
            new HeadlessSetup().Initialize();
        }

        protected override void InitializeFirstChance()
        {
            Mvx.IoCProvider.RegisterSingleton<IConnectivity>(new MachineConnectivity());
            Mvx.IoCProvider.RegisterSingleton<IDeviceInfo>(new MachineDeviceInfo());
            Mvx.IoCProvider.RegisterSingleton<IMvxPeldeviaToastService>(new SilentToast());
        }

        class SilentToast : IMvxPeldeviaToastService
        {
            public void DisplayMessage(string message) { }
            public void DisplayError(string message) { }
            public void DisplayErrors(IErrorCollection errors) { }
            public void DisplayErrors(List<KeyValuePair<string, string>> errors) { }
            public void DisplayToast(string message) { }
            public void DisplayMessageAndDoSomething(string title, string message, System.Action action) { }
            public void DisplayMessageWithTitle(string title, string message) { }
            public void DisplayCompletion(string title, string message) { }
        }
    }
}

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
    /// messages shown to the user are kept in Shown.
    /// </summary>
    public class HeadlessSetup : MvxSetup<App>
    {
        public static List<string> Shown = new List<string>();

        public static void Start()
        {
            Shown.Clear();
            new HeadlessSetup().Initialize();
        }

        protected override void InitializeFirstChance()
        {
            Mvx.IoCProvider.RegisterSingleton<IConnectivity>(new MachineConnectivity());
            Mvx.IoCProvider.RegisterSingleton<IDeviceInfo>(new MachineDeviceInfo());
            Mvx.IoCProvider.RegisterSingleton<IMvxPeldeviaToastService>(new RecordingToast());
        }

        class RecordingToast : IMvxPeldeviaToastService
        {
            public void DisplayMessage(string message) => Shown.Add(message);
            public void DisplayError(string message) => Shown.Add(message);
            public void DisplayErrors(IErrorCollection errors) => Shown.Add(errors.Format());
            public void DisplayErrors(List<KeyValuePair<string, string>> errors) => errors.ForEach(e => Shown.Add(e.Value));
            public void DisplayToast(string message) => Shown.Add(message);
            public void DisplayMessageAndDoSomething(string title, string message, System.Action action) => Shown.Add(message);
            public void DisplayMessageWithTitle(string title, string message) => Shown.Add(message);
            public void DisplayCompletion(string title, string message) => Shown.Add(message);
        }
    }
}

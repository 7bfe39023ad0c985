using System.Threading.Tasks;
using Cheesebaron.MvxPlugins.Connectivity;
using Cheesebaron.MvxPlugins.DeviceInfo;
using MvvmCross;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Presenters;
using Peldevia.myleave.SharedLib;
using Peldevia.myleave.SharedLib.Services;
using Peldevia.myleave.SharedLib.ViewModels;

namespace Peldevia.myleave.Droid
{
    /// <summary>
    /// Registers what the phone supplies to the shared code: the toast and dialog service, the
    /// network state and the device details; a root reset clears the activity stack, so the next
    /// screen is the only one.
    /// </summary>
    public class Setup : MvxAppCompatSetup<App>
    {
        protected override void InitializeFirstChance()
        {
            base.InitializeFirstChance();
            Mvx.IoCProvider.RegisterSingleton<IMvxPeldeviaToastService>(new MvxAndroidToastService(ApplicationContext));
            Mvx.IoCProvider.RegisterSingleton<IConnectivity>(new MachineConnectivity());
            Mvx.IoCProvider.RegisterSingleton<IDeviceInfo>(new MachineDeviceInfo());
        }

        protected override IMvxAndroidViewPresenter CreateViewPresenter()
        {
            var presenter = (MvxAppCompatViewPresenter)base.CreateViewPresenter();
            presenter.AddPresentationHintHandler<PanelResetRootPresentationHint>(hint =>
            {
                Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity?.FinishAffinity();
                return Task.FromResult(true);
            });
            return presenter;
        }
    }
}

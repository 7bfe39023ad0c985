/*
 * Serves as the "My Leave" screen, which holds two child view models (leave history and inbound
 * leave) and sends context-menu choices to the new-leave request screen. The constructor builds
 * both children from the same injected services and exposes them as bindable properties. The bound
 * command always opens the request screen with no data. The public integer overload can also pass
 * navigation data that marks the request as an extension.
 */
using MvvmCross.Commands;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Services;
using System.Windows.Input;
using Cheesebaron.MvxPlugins.Connectivity;
using Cheesebaron.MvxPlugins.DeviceInfo;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    public class BlankViewModel : BaseViewModel
    {

        readonly IService _httpService;

        public BlankViewModel(IService HttpService, IConnectivity DeviceConnectivity, IDeviceInfo deviceInfo, IMvxPeldeviaToastService ToastService)
            : base(HttpService, DeviceConnectivity, deviceInfo)
        {
            _httpService = HttpService;
            // Both children get the same service instances passed to this constructor, but only
            // the history child also receives the toast service.
            LeaveHistoryVM = new LeaveHistoryViewModel(HttpService, DeviceConnectivity, deviceInfo, ToastService);
            LeaveInboundVM = new LeaveInboundViewModel(HttpService, DeviceConnectivity, deviceInfo);
            PageTitle = "My Leave";
        }

        LeaveHistoryViewModel m_LeaveHistoryVM;
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the same instance is
        /// assigned again, so bound views re-read the child each time.
        /// </summary>
        public LeaveHistoryViewModel LeaveHistoryVM { get { return m_LeaveHistoryVM; } set { m_LeaveHistoryVM = value; RaisePropertyChanged(() => LeaveHistoryVM); } }
        LeaveInboundViewModel m_LeaveInboundVM;
        public LeaveInboundViewModel LeaveInboundVM { get { return m_LeaveInboundVM; } set { m_LeaveInboundVM = value; RaisePropertyChanged(() => LeaveInboundVM); } }

        MvxCommand _ContextMenuSelection;
        public ICommand ContextMenuSelection
        {
            get
            {
                // The command is created on first read and then cached, so every binding shares
                // one instance.
                return _ContextMenuSelection = _ContextMenuSelection ?? new MvxCommand(() => {
                    DoContextMenuRedirect();
                });
            }
        }


        void DoContextMenuRedirect()
        {
            ShowViewModel<RequesNewLeaveViewModel>();
        }

        /// <summary>
        /// Selection 1 passes IsExtended = 1 with IsResume and IsReloaded at 0. Selection 0 and any
        /// other value, such as 5, open the request screen without navigation data.
        /// </summary>
        public void DoContextMenuRedirect(int Selection)
        {
            switch (Selection)
            {
                case 0: ShowViewModel<RequesNewLeaveViewModel>(); break;

                case 1: ShowViewModel<RequesNewLeaveViewModel>(new NavigationData() { IsResume = 0, IsReloaded = 0, IsExtended = 1 }); break;

                default: ShowViewModel<RequesNewLeaveViewModel>(); break;

            }
        }

    }
}

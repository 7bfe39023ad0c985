using System;
using System.Collections.Generic;
using System.Windows.Input;
using MvvmCross.Commands;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Services;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    /// <summary>
    /// The user's inbox. As in the other lists, Isloading is false while loading and true when done.
    /// </summary>
    public class InboxViewModel : BaseViewModel
    {
        private MvxCommand<LeaveItemInbox> _leaveInboxSelectedCommnad;

        public List<LeaveItemInbox> ListPost { get; private set; }

        public InboxViewModel()
        {
            PageTitle = "Inbox";
        }

        public override async void RefreshData()
        {
            if (!IsNetWorkAvailable())
            {
                return;
            }
            Isloading = false;
            try
            {
                ListPost = await httpService.GetInboxNotification(new InboxRequest
                {
                    Ee_Er_XrefId = Settings.oSession.Session.Ee_Er_XrefId,
                    UserId = Settings.oSession.Session.UsersId
                });
                CheckSessionExpiration();
                RaisePropertyChanged(() => ListPost);
            }
            catch (Exception ex)
            {
                ShowErrorMessage(Settings.MSG_NETWORK_COMMON, ex);
            }
            Isloading = true;
        }

        public ICommand LeaveInboxSelectedCommnad
        {
            get
            {
                _leaveInboxSelectedCommnad = _leaveInboxSelectedCommnad ?? new MvxCommand<LeaveItemInbox>(DoSelectInboxItem);
                return _leaveInboxSelectedCommnad;
            }
        }

        /// <summary>
        /// Asks the server whether the item's document is there; the detail screen gets its
        /// CommQueueId, or "0" (not available) when it is not.
        /// </summary>
        async void DoSelectInboxItem(LeaveItemInbox item)
        {
            if (!IsNetWorkAvailable())
            {
                return;
            }
            try
            {
                var available = await httpService.CheckInboxItem(new InboxDocRequest { CQID = item.CommQueueId, UsersID = Settings.oSession.Session.UsersId });
                CheckSessionExpiration();
                ShowViewModel<InboxDetailViewModel<LeaveItemInbox>>(new GenericNavigationData { ID = available ? item.CommQueueId.ToString() : "0" });
            }
            catch (Exception ex)
            {
                ShowErrorMessage(Settings.MSG_NETWORK_COMMON, ex);
            }
        }
    }

    /// <summary>
    /// One inbox document; CurrentDoc is its CommQueueId, "0" when it is not available.
    /// </summary>
    public class InboxDetailViewModel<T> : BaseViewModel
    {
        public string CurrentDoc { get; private set; }

        public override void Prepare(INavigationData parameters)
        {
            base.Prepare(parameters);
            CurrentDoc = ((GenericNavigationData)parameters).ID;
        }
    }
}

/*
 * Loads the user's account balances when the view model is built and again on RefreshData. It
 * reads client, employer, user and cross-reference IDs from Settings.oSession.Session and passes
 * them to IService.GetAccountBalance. Results land in AllAccounts with a change notification, and
 * failures go to ShowErrorMessage, while Isloading brackets the request. CloseCommand navigates
 * back to RootViewModel.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Cheesebaron.MvxPlugins.Connectivity;
using Cheesebaron.MvxPlugins.DeviceInfo;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Services;
using MvvmCross.Commands;
using MvvmCross;

namespace Peldevia.myleave.SharedLib.ViewModels
{
	public class AccountBalanceViewModel : BaseViewModel
	{
		private readonly IService _httpService;
		private MvxCommand _closeCommand;

		public ObservableCollection<AccountInfoData> AllAccounts { get; set; }
		public ObservableCollection<AccountInfoData> tmpAllAccounts { get; set; }

		public AccountBalanceViewModel(IService HttpService, IConnectivity DeviceConnectivity, IDeviceInfo deviceInfo, IMvxPeldeviaToastService ToastService)
        : base(HttpService, DeviceConnectivity, deviceInfo, ToastService)
		{
			_httpService = HttpService;

			// The returned Task is not awaited, so the constructor returns while the request is
			// still running, with AllAccounts already set to an empty collection.
			RefreshAccountBalance();
		}

		public override void RefreshData()
        {
			RefreshAccountBalance();
		}
		
		private async Task RefreshAccountBalance()
        {
			// Both collections are replaced before the request, but the only explicit change
			// notification for AllAccounts is raised on success.
			AllAccounts = new ObservableCollection<AccountInfoData>();
            tmpAllAccounts = new ObservableCollection<AccountInfoData>();

			var oRequestAccountBalance = new RequestAccountBalance()
			{
				CfgClientId = Settings.oSession.Session.CfgClientId,
                Sub_ErId = Settings.oSession.Session.Sub_ErId,
                UserId = Settings.oSession.Session.UsersId,
				vlEeXId = Settings.oSession.Session.Ee_Er_XrefId,
                vWS1 = new int[7],
                vWS2 = new int[7]
            };

			Isloading = true;
            try
            {

				var t = _httpService.GetAccountBalance(oRequestAccountBalance);
				var res = await t;
				if (t.IsCompleted)
                {
					foreach (var Account in res)
                    {
						tmpAllAccounts.Add(Account);
                    }
					// After this assignment, AllAccounts and tmpAllAccounts refer to the same
					// collection.
					AllAccounts = tmpAllAccounts;
					RaisePropertyChanged(() => AllAccounts);
				}
            }
            catch (System.Exception e)
            {
                ShowErrorMessage("Please contact Admin or check your network", e);
            }

            Isloading = false;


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
			ShowViewModel<RootViewModel>();
		}
	}
}

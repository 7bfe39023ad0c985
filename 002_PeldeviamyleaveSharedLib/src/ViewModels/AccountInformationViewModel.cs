/*
 * Fetches a summary of the signed-in user's account when constructed and publishes it through
 * AccountInfoData. It calls IService.GetAccountInfoSummary with the user ID and the parsed
 * cross-reference ID from Settings.oSession.Session. Errors inside the call go to
 * ShowErrorMessage, and CloseCommand returns to RootViewModel.
 */
using System;
using Cheesebaron.MvxPlugins.Connectivity;
using Cheesebaron.MvxPlugins.DeviceInfo;
using Peldevia.myleave.SharedLib.Models;
using System.Threading.Tasks;
using System.Windows.Input;
using Peldevia.myleave.SharedLib.Services;
using MvvmCross.Commands;
using MvvmCross;

namespace Peldevia.myleave.SharedLib.ViewModels
{
	public class AccountInformationViewModel : BaseViewModel
	{
		private readonly IService _httpService;

		public AccountInformationViewModel(IService HttpService, IConnectivity DeviceConnectivity, IDeviceInfo deviceInfo, IMvxPeldeviaToastService ToastService)
		: base(HttpService, DeviceConnectivity, deviceInfo, ToastService)
		{
			_httpService = HttpService;
			GetAccountUserInformation();
		}
		private async Task GetAccountUserInformation()
		{
			var userId = Settings.oSession.Session.UsersId;
			// int.Parse runs before the try and before Isloading is set. A null or non-numeric
			// Ee_Er_XrefId therefore escapes the handler below as an ArgumentNullException or
			// FormatException in the returned task.
			var nEeXId = int.Parse(Settings.oSession.Session.Ee_Er_XrefId);
			Isloading = true;
			try
			{
				var t = _httpService.GetAccountInfoSummary(nEeXId, userId);
				var res = await t;
				if (t.IsCompleted)
				{
					AccountInfoData = res;
				}
			}
			catch (System.Exception e)
			{
				ShowErrorMessage("Please contact Admin or check your network", e);
			}
			Isloading = false;
		}

		private MvxCommand _closeCommand;

		UserAccountInfoSmall accountInfoData;
		public UserAccountInfoSmall AccountInfoData
		{
			get
			{
				return accountInfoData;
			}
			set
			{
				accountInfoData = value;
				RaisePropertyChanged(() => AccountInfoData);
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
			ShowViewModel<RootViewModel>();
		}
	}
}

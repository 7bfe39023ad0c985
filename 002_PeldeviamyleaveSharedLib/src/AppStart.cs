/*
 * Chooses the first screen at launch. With no network it goes to login flagged as no connection. A
 * stored login goes straight to the root screen and skips the version check. Otherwise it fetches
 * version info from the server and opens login only if the minimum version is met.
 */
using System.Threading.Tasks;
using MvvmCross.Exceptions;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Peldevia.myleave.SharedLib.Services;
using Peldevia.myleave.SharedLib.ViewModels;
using Xamarin.Essentials;

namespace Peldevia.myleave.SharedLib
{
	public class AppStart : MvxAppStart
	{
		protected IService HttpService;
		public AppStart(IMvxApplication app, IMvxNavigationService mvxNavigationService, IService httpService) : base(app, mvxNavigationService)
		{
			HttpService = httpService;
		}
		protected override async Task NavigateToFirstViewModel(object hint = null)
		{
			// All other flags stay false here, so the login screen sees only the no-connection
			// case.
			if (Connectivity.NetworkAccess == NetworkAccess.None)
			{
				await NavigationService.Navigate<LoginViewModel, INavigationData>(new NavigationDataUpgradeApp()
				{
					destination = "",
					originView = "",
					IsValidPage = true,
					IsTimeToUpGrade = false,
					IsSessionExpired = false,
					IsIdleTimedOut = false,
					IsNoConnection = true
				});
			}
			else if (Settings.LoggedIn)
			{
				await NavigationService.Navigate<RootViewModel>();
			}
			else
			{
				var taskGetVersionControlINfo = HttpService.GetVersionControlInfo();
				await taskGetVersionControlINfo;
				// After the await the task has finished, so this holds whenever the await
				// returned; a faulted task throws at the await instead.
				if (taskGetVersionControlINfo.IsCompleted)
				{
					var result = taskGetVersionControlINfo.Result;
					// Created directly, not resolved or navigated to, just to run the version
					// check on the result.
					CheckVersionViewModel checkVersionViewModel = new CheckVersionViewModel();
					var navigationData = checkVersionViewModel.CheckVersionAndAssignData(result);
					if (navigationData.IsMinimumVersionMet)
					{
						await NavigationService.Navigate<LoginViewModel>();
					}
					else
					{
						await NavigationService.Navigate<CheckVersionViewModel, INavigationData>(navigationData);
					}
				}
			}
		}

	}
}

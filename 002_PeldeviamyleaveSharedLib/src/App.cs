/*
 * Runs once at startup: names the Akavache cache, registers every creatable type ending in
 * "Service" as a lazy singleton under its interfaces, registers the validator, enables TLS
 * 1.0–1.2, then hands first navigation to AppStart.
 */
using System.Net;
using Akavache;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Plugin.Validation;
using MvvmCross.ViewModels;
using Xamarin.Essentials;
using static Peldevia.myleave.SharedLib.Settings;

namespace Peldevia.myleave.SharedLib
{
	public class App : MvxApplication
	{
		public override void Initialize()
		{
			BlobCache.ApplicationName = "Peldevia.Mobile";
			CreatableTypes().EndingWith("Service").AsInterfaces().RegisterAsLazySingleton();

			Mvx.IoCProvider.RegisterType<IValidator, Validator>();

			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

			RegisterCustomAppStart<AppStart>();
		}
	}
}

/*
 * Decides whether the installed app version meets a server-supplied minimum, and turns the result
 * into navigation data for a version-check screen, which this view model then shows.
 * CheckVersionAndAssignData stores the server's minimum versions and action codes in Settings. It
 * compares the current platform's installed version with IsLower and, when that version is too
 * low, maps the action code to header, message and button text. When the screen opens, Prepare
 * reads that same data object back into the four bindable properties.
 */
using System;
using Cheesebaron.MvxPlugins.Connectivity;
using Cheesebaron.MvxPlugins.DeviceInfo;
using MvvmCross.Plugin.Validation;
using Peldevia.myleave.SharedLib.Models;
using Xamarin.Essentials;
using Peldevia.myleave.SharedLib.Services;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    public class CheckVersionViewModel : BaseViewModel
    {
        private IValidator validator;
        string _CheckVersionHeaderText;
        string _CheckVersionMessage;
        string _CheckVersionButtonLabel;
        int _CheckVersionButtonCommand;

        /// <summary>
        /// Chains to the base parameterless constructor and sets no services and no loading or
        /// error flags.
        /// </summary>
        public CheckVersionViewModel() : base()
        {
        }

        /// <summary>
        /// Sets the starting state: not loading and no error.
        /// </summary>
        public CheckVersionViewModel(IService HttpService, IConnectivity DeviceConnectivity, IDeviceInfo DeviceInfo, IValidator Validator, IMvxPeldeviaToastService ToastService)
            : base(HttpService, DeviceConnectivity, DeviceInfo)
        {
            httpService = HttpService;
            toastService = ToastService;
            validator = Validator;
            Isloading = false;
            WithoutError = true;
        }

        public override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// A null parameter leaves all four properties as they were. A non-null parameter must be a
        /// NavigationDataCheckVersion, because the direct cast throws InvalidCastException for any
        /// other type.
        /// </summary>
        public override void Prepare(INavigationData parameters)
        {
            _parameters = parameters;

            if (_parameters != null)
            {
                var data = (NavigationDataCheckVersion)_parameters;
                if (data != null)
                {
                    CheckVersionButtonCommand = data.CheckVersionCommand;
                    CheckVersionHeaderText = data.CheckVersionHeaderText;
                    CheckVersionMessage = data.CheckVersionMessage;
                    CheckVersionButtonLabel = data.CheckVersionButtonLabel;
                }
            }
        }

        public string CheckVersionHeaderText
        {
            get => _CheckVersionHeaderText;
            set
            {
                _CheckVersionHeaderText = value;
                RaisePropertyChanged(() => CheckVersionHeaderText);
            }
        }
        public string CheckVersionMessage
        {
            get => _CheckVersionMessage;
            set
            {
                _CheckVersionMessage = value;
                RaisePropertyChanged(() => CheckVersionMessage);
            }
        }
        public string CheckVersionButtonLabel
        {
            get => _CheckVersionButtonLabel;
            set
            {
                _CheckVersionButtonLabel = value;
                RaisePropertyChanged(() => CheckVersionButtonLabel);
            }
        }

        /// <summary>
        /// Holds the action code from CheckVersionAndAssignData: 1 or 2 for the cases that set
        /// text, and 0 when the minimum is met.
        /// </summary>
        public int CheckVersionButtonCommand
        {
            get => _CheckVersionButtonCommand;
            set
            {
                _CheckVersionButtonCommand = value;
                RaisePropertyChanged(() => CheckVersionButtonCommand);
            }

        }


        /// <summary>
        /// Settings are overwritten with the server values on every call, even when the installed
        /// version passes, and only then compared. Any platform other than iOS uses the Android
        /// values.
        /// </summary>
        public NavigationDataCheckVersion CheckVersionAndAssignData(VersionControlDTO versionControl)
        {
            var isMinimumVersionMet = true;
            var MinVersionCommand = 0;

            Settings.IOS_MINIMUM_VERSION = versionControl.IOS_MINIMUM_VERSION;
            Settings.IOS_MINIMUM_VERSION_ACTION = versionControl.IOS_MINIMUM_VERSION_ACTION;

            Settings.ANDROID_MINIMUM_VERSION = versionControl.ANDROID_MINIMUM_VERSION;
            Settings.ANDROID_MINIMUM_VERSION_ACTION = versionControl.ANDROID_MINIMUM_VERSION_ACTION;


            //Check version
            if (Xamarin.Essentials.DeviceInfo.Platform == DevicePlatform.iOS)
            {
                // Versions are compared part by part, so "1.10" counts as higher than "1.9" and
                // "1.2.3" is read as three parts.
                if (IsLower(Settings.IOS_APP_VERSION, Settings.IOS_MINIMUM_VERSION))
                {
                    isMinimumVersionMet = false;
                    // The action string is parsed only when the version is too low, so a
                    // non-numeric action throws FormatException only in that case. Example:
                    // installed "2.3", minimum "2.4" and action "1" give a met flag of false and
                    // code 1.
                    MinVersionCommand = int.Parse(Settings.IOS_MINIMUM_VERSION_ACTION);
                }

            }
            else
            {
                if (IsLower(Settings.ANDROID_APP_VERSION, Settings.ANDROID_MINIMUM_VERSION))
                {
                    isMinimumVersionMet = false;
                    // Same rule as the iOS branch, using the Android installed version, minimum
                    // and action.
                    MinVersionCommand = int.Parse(Settings.ANDROID_MINIMUM_VERSION_ACTION);
                }
            }


            // The texts start empty and stay empty when the version passes or the action code is
            // not handled below.
            var CheckVersionHeaderText = string.Empty;
            var CheckVersionMessage = string.Empty;
            var CheckVersionButtonLabel = string.Empty;

            NavigationDataCheckVersion CheckVersionData;

            if (!isMinimumVersionMet)
            {
                //checkversion header, subs, button text
                switch (MinVersionCommand)
                {
                    case 1:
                        CheckVersionHeaderText = "Version Outdated";
                        CheckVersionMessage = "There are critical updates in MyLeave App. Please download the latest version.";
                        CheckVersionButtonLabel = "Download Update";
                        break;
                    case 2:
                        CheckVersionHeaderText = "Temporarily Unavailable";
                        CheckVersionMessage = "The application is currently unavailable. Please access MyLeave web portal until further notice.";
                        CheckVersionButtonLabel = "Go to MyLeave Web";
                        break;
                    // Any other code, such as 3, leaves all three texts empty while
                    // IsMinimumVersionMet is still false.
                    default:
                        break;
                }

                CheckVersionData = new NavigationDataCheckVersion()
                {
                    destination = string.Empty,
                    originView = string.Empty,
                    IsValidPage = true,
                    IsMinimumVersionMet = false,
                    CheckVersionCommand = MinVersionCommand,
                    CheckVersionHeaderText = CheckVersionHeaderText,
                    CheckVersionMessage = CheckVersionMessage,
                    CheckVersionButtonLabel = CheckVersionButtonLabel
                };

            }
            else
            {
                // A passing version yields command 0 and empty texts, with IsMinimumVersionMet set
                // to true.
                CheckVersionData = new NavigationDataCheckVersion()
                {
                    destination = string.Empty,
                    originView = string.Empty,
                    IsValidPage = true,
                    IsMinimumVersionMet = true,
                    CheckVersionCommand = MinVersionCommand,
                    CheckVersionHeaderText = CheckVersionHeaderText,
                    CheckVersionMessage = CheckVersionMessage,
                    CheckVersionButtonLabel = CheckVersionButtonLabel
                };
            }

            return CheckVersionData;


        }

        /// <summary>
        /// Compares dotted versions number by number, a missing part counting as 0: "1.0" equals
        /// "1.0.0" and is lower than "1.0.1".
        /// </summary>
        static bool IsLower(string version, string minimum)
        {
            // Both strings are split on '.', and every part is read with int.Parse, so an empty or
            // non-numeric part such as in "1..2" throws FormatException.
            var parts = version.Split('.');
            var minimumParts = minimum.Split('.');
            for (int i = 0; i < Math.Max(parts.Length, minimumParts.Length); i++)
            {
                var part = i < parts.Length ? int.Parse(parts[i]) : 0;
                var minimumPart = i < minimumParts.Length ? int.Parse(minimumParts[i]) : 0;
                // The first part that differs decides the result. For "3.0" against "2.9.9", 3
                // differs from 2, so false is returned and the later parts are never read.
                if (part != minimumPart)
                    return part < minimumPart;
            }
            // All parts are equal, so a version exactly at the minimum counts as not lower and
            // passes.
            return false;
        }
    }

}

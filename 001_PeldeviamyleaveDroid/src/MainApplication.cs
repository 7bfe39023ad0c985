/*
 * Android application entry point that starts App Center analytics and crash reporting on
 * creation, then writes version strings into shared settings, choosing a test or release suffix
 * from the configured API address.
 */
using System;
using Android.App;
using Android.Runtime;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using MvvmCross.Droid.Support.V7.AppCompat;
using Peldevia.myleave.SharedLib;
using Xamarin.Essentials;
using static Android.Provider.Settings;

namespace Peldevia.myleave.Droid
{
	[Application(Debuggable = false)]
    public class MainApplication : MvxAppCompatApplication<Setup, App>
    {
        public MainApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            
        }

        public override void OnCreate()
        {
            base.OnCreate();
            // Analytics and Crashes are the only App Center services enabled here.
            AppCenter.Start("<appcenter-app-secret>", typeof(Analytics), typeof(Crashes));
            SetVersionNumber();
        }

        void SetVersionNumber()
        {
            var versionNumber = AppInfo.VersionString;
            var buildNumber = AppInfo.BuildString;
            Settings.ANDROID_APP_VERSION = versionNumber ?? "";
            // Both suffixes rest on the same check, so exactly one applies: a matching URL gives
            // ".T", any other gives ".1".
            var versionParameter = Constants.API_URL.Contains(Constants.PAM_QWEB01_NUMBER) || Constants.API_URL.Contains(Constants.PAM_W081_NUMBER) ? "" : ".1";
            var testReleaseLabel = Constants.API_URL.Contains(Constants.PAM_QWEB01_NUMBER) || Constants.API_URL.Contains(Constants.PAM_W081_NUMBER) ? ".T" : "";
            Settings.ANDROID_APP_VERSION_LABEL = versionNumber + "." + buildNumber + testReleaseLabel + versionParameter;
        }
    }
}

/*
 * Serves as the app's launch activity through MainLauncher, and adds nothing to the MvvmCross
 * splash screen base it derives from.
 */
using Android.App;
using Android.OS;

using Microsoft.AppCenter;
using Xamarin.Essentials;

namespace Peldevia.myleave.Droid.Activities
{
    [Activity(Label = "SplashScreen", MainLauncher = true)]
    public class SplashScreen : MvvmCross.Droid.Support.V7.AppCompat.MvxSplashScreenAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
        }
    }
}

using Android.App;
using Android.OS;

using Microsoft.AppCenter;
using Xamarin.Essentials;

namespace Peldevia.myleave.Droid.Activities
{
    /// <summary>
    /// Calls only the base OnCreate and shows no layout of its own.
    /// </summary>
    [Activity(Label = "SplashScreen")]
    public class SplashScreen : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
        }
    }
}

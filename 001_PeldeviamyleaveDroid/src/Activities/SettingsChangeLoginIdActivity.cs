/*
 * Creates a bare activity with no layout, binding or view model, so it shows an empty screen.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.AppCompat.Widget;
using MvvmCross.Binding.BindingContext;
using Peldevia.myleave.Droid.Converters;
using Peldevia.myleave.SharedLib.ViewModels;

namespace Peldevia.myleave.Droid.Activities
{
    [Activity(Label = "SettingsChangeLoginIdActivity")]
    public class SettingsChangeLoginIdActivity: Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
    }
}

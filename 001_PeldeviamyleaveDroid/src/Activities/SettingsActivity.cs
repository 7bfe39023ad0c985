/*
 * Shows the settings screen, whose layout the base class gets from LayoutResource and whose view
 * model it supplies; after base setup, the window title is copied from the view model's page
 * title.
 */
using Android.App;
using Android.OS;
using Android.Content;
using Android.Views;
using Java.Util;
using AndroidX.AppCompat.Widget;
using Android.Widget;
using Peldevia.myleave.SharedLib.Models;
using Android.Graphics;
using Android.Media;
using Android.Provider;
using AndroidX.CardView.Widget;
using AndroidX.RecyclerView.Widget;
using Peldevia.myleave.SharedLib.Services;
using Android.Graphics.Drawables;
using static Peldevia.myleave.Droid.Activities.SettingsNotificationsActivity;
using AndroidX.AppCompat.App;
using MvvmCross;

namespace Peldevia.myleave.Droid.Activities
{
    /// <summary>
    /// The settings list; choosing an option opens its page.
    /// </summary>
    [Activity(Label = "SettingsActivity")]
    public class SettingsActivity : BaseActivity<SharedLib.ViewModels.SettingsViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The base OnCreate comes first so its setup runs before ViewModel is read for the
            // title.
            base.OnCreate(savedInstanceState);            
            Title = ViewModel.PageTitle;
        }
        protected override int LayoutResource => Resource.Layout.activity_settings;
    }
}

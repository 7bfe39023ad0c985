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
using static Peldevia.myleave.Droid.Activities.NotificationsActivity;
using AndroidX.AppCompat.App;
using MvvmCross;

namespace Peldevia.myleave.Droid.Activities
{
    /// <summary>
    /// Holds no layout or logic; it only forwards creation to the base Activity.
    /// </summary>
    [Activity(Label = "SettingsActivity")]
    public class SettingsActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Without a content view this activity shows an empty window.
            base.OnCreate(savedInstanceState);            
        }
    }
}

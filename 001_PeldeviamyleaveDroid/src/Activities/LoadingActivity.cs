using Android.App;

namespace Peldevia.myleave.Droid.Activities
{
    /// <summary>
    /// Plain screen that shows only the loading layout; it has no view model.
    /// </summary>
    [Activity(Label = "LoadingActivity")]
    public class LoadingActivity : Activity
    {
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Set our view from the "loading" layout resource
            SetContentView(Resource.Layout.loading);
        }
    }
}

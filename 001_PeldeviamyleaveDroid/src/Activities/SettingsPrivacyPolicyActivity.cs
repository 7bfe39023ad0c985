/*
 * Declares an Android activity that only runs the base OnCreate and sets no layout or content of
 * its own.
 */
using Android.App;
using Android.Content.PM;

namespace Peldevia.myleave.Droid.Activities
{
    [Activity(Label = "SettingsPrivacyPolicyActivity")]
    public class SettingsPrivacyPolicyActivity : Activity
    {
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);


        }
    }
}

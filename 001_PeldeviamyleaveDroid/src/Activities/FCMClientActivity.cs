/*
 * Shows Firebase identifiers, namely the configured app id, the instance id and the token, once a
 * Play Services check passes. FCMHelper.IsPlayServicesAvailable returns an empty string when
 * services are usable. Otherwise it returns a message, which is shown in msgText in place of the
 * identifiers. Any intent extras are written to the debug log, and a button logs the token on
 * demand.
 */
using System;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Peldevia.myleave.SharedLib.ViewModels;
using Peldevia.myleave.Droid.Services;
using Firebase.Iid;
using Android.Content.PM;

namespace Peldevia.myleave.Droid.Activities
{
    [Activity(Label = "FCMClientActivity")]
    public class FCMClientActivity : BaseActivity<FCMClientViewModel>
    {
        TextView msgText;
        TextView tvAppID;
        TextView tvDeviceID;
        TextView tvToken;
        const string TAG = "MainActivity";
        /// <summary>
        /// Captured in OnCreate before ShowDeviceID and ShowToken read it.
        /// </summary>
        FirebaseInstanceId instance;

        protected override int LayoutResource => Resource.Layout.activity_fcm_client;

        protected override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);

            RequestedOrientation = ScreenOrientation.Portrait;

            msgText = FindViewById<TextView>(Resource.Id.msgText);
            tvAppID = FindViewById<TextView>(Resource.Id.tvAppID);
            tvDeviceID = FindViewById<TextView>(Resource.Id.tvDeviceID);
            tvToken = FindViewById<TextView>(Resource.Id.tvToken);

            instance = FirebaseInstanceId.Instance;

            if (Intent.Extras != null) {
                // Each extra is logged through GetString, which yields null for values that are
                // not strings.
                foreach (var key in Intent.Extras.KeySet()) {
                    var value = Intent.Extras.GetString(key);
                    Log.Debug(TAG, "Key: {0} Value: {1}", key, value);
                }
            }

            var availability = FCMHelper.IsPlayServicesAvailable(this);
            // An empty string signals success. Any other value is the text to show the user.
            if (availability == string.Empty) {
                msgText.Text = "Google Play Services is available.";
                // Ensuring this section is after google play service is available.
                ShowAppID();
                ShowDeviceID();
                ShowToken();
            }
            else {
                msgText.Text = availability;
            }

            var instanceIdBtn = FindViewById<Button>(Resource.Id.instanceIdBtn);
            instanceIdBtn.Click += delegate {
                // Reads FirebaseInstanceId.Instance at click time instead of the cached field, so
                // the token logged is the current one.
                Log.Debug(TAG, "InstanceID token: " + FirebaseInstanceId.Instance.Token);
            };
        }

        protected override void OnStart() {
            base.OnStart();
        }

        protected override void OnResume() {
            base.OnResume();
        }

        private void ShowDeviceID() {
            tvDeviceID.Text = instance.Id;
        }

        private void ShowToken() {
            tvToken.Text = instance.Token;
        }

        private void ShowAppID() {
            tvAppID.Text = GetString(Resource.String.google_app_id);
        }
    }
}

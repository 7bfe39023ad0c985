/*
 * Checks whether Google Play services are usable on the device and, when they are, reads the
 * Firebase instance ID token, recording values in shared preferences only while that token is
 * still null.
 */
using System;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Common;

namespace Peldevia.myleave.Droid.Services
{
    public static class FCMHelper
    {
        const string TAG = "FCMHelper";

        /// <summary>
        /// An empty string means the services are usable; otherwise the result is the platform's
        /// message for a problem the user can resolve, or a fixed unsupported-device message.
        /// </summary>
        public static string IsPlayServicesAvailable(Context context)
        {
            string result = string.Empty;
            int GooglePlayAvailability = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(context);
            if (GooglePlayAvailability != ConnectionResult.Success)
            {
                if (GoogleApiAvailability.Instance.IsUserResolvableError(GooglePlayAvailability))
                    result = GoogleApiAvailability.Instance.GetErrorString(GooglePlayAvailability);
                else
                {
                    result = "This device is not supported";                    
                }
            }
            return result;
        }

        /// <summary>
        /// Returns false only when Play services are unavailable. Preference writes go into the
        /// caller's editor and are not applied here, so the caller decides when they are saved.
        /// </summary>
        public static bool RefreshToken(Context context, ISharedPreferencesEditor prefs)
        {
            bool bReturn = (FCMHelper.IsPlayServicesAvailable(context) == string.Empty);
            if (bReturn)
            {
                Firebase.Iid.FirebaseInstanceId instanceID = Firebase.Iid.FirebaseInstanceId.Instance;
                if (instanceID.Token == null)
                {

                    Android.Util.Log.Debug(TAG, "Refresh Token");
                    prefs.PutString("PushDeviceToken", instanceID.Token);
                    prefs.PutString("IsNewPushDeviceToken", "true");
                    string iid1 = instanceID.Token;
                    string iid2 = instanceID.GetToken(context.GetString(Resource.String.default_notification_channel_id), "FCM");
                    Android.Util.Log.Debug(TAG, "Iid1: {0}, iid2: {1}", iid1, iid2);
                }
            }
            else
            {
                return false;
            }
            return true;
        }
    }
}

/*
 * Handles Firebase token refresh events by storing the new token in the PUSH_DEVICE preferences
 * and flagging whether it differs from the token stored before.
 */
using System;
using System.Text;

using Firebase.Iid;
using Android.Util;
using Android.App;
using Android.Gms.Common;
using Android.Content;
using Peldevia.myleave.SharedLib;

namespace Peldevia.myleave.Droid.Services
{    
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class MyFirebaseInstanceIDService : FirebaseInstanceIdService
    {
        const string TAG = "MyFirebaseInstanceIDService";

        public override void OnTokenRefresh()
        {
            string refreshedToken = FirebaseInstanceId.Instance.Token;
            Log.Debug(TAG, "Refreshed token: " + refreshedToken);
            SendRegistrationToServer(refreshedToken);
            
        }

        void SendRegistrationToServer(string token)
        {
            var prefs = Application.Context.GetSharedPreferences("PUSH_DEVICE", FileCreationMode.Private);
            var editor = prefs.Edit();
            var pushToken = prefs.GetString("PushDeviceToken", "");

            // A first token (nothing stored) or a changed token sets the new-token flag, keeps the
            // previous value as oldDeviceToken (empty on the first run) and raises the shared
            // registration flag. A repeated token clears the flag.
            if (String.IsNullOrEmpty(pushToken) || !pushToken.Equals(token))
            {
                editor.PutString("IsNewPushDeviceToken", "true");
                editor.PutString("oldDeviceToken", pushToken);
                Settings.IsNewDeviceRegistration = true;
            }
            else
            {
                editor.PutString("IsNewPushDeviceToken", "false");
            }
            editor.PutString("PushDeviceToken", token);
            // Apply writes asynchronously, and in both cases the token itself is stored before it
            // runs.
            editor.Apply();
        }
    }
}

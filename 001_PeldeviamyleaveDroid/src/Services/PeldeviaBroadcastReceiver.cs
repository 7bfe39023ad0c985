/*
 * Handles a broadcast by showing a completion dialog when the intent carries both a title and a
 * body extra. It then clears every notification this app has posted, whether or not a dialog was
 * shown.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;

using System;

namespace Peldevia.myleave.Droid.Services
{
    public class PeldeviaBroadcastReceiver : BroadcastReceiver
    {
        private NotificationManager notificationManager;

        public override void OnReceive(Context context, Intent intent)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(context);
            MvxAndroidToastService notifService = new MvxAndroidToastService(context);

            String JSON = "";
            if (intent.Extras != null)
            {
                foreach (var key in intent.Extras.KeySet())
                {
                    // Each pass overwrites JSON, so after the loop it holds the string for
                    // whichever key came last.
                    JSON = intent.Extras.GetString(key);
                }

                string title = intent.Extras.GetString("title");
                string body = intent.Extras.GetString("body");
                // A missing or empty title or body skips the dialog.
                if(!string.IsNullOrEmpty(title) && !string.IsNullOrEmpty(body))
                {
                    notifService.DisplayCompletion(title, body);
                }
            }

            NotificationManager notMan = NotificationManager.FromContext(context);
            notMan.CancelAll();
        }

        public string Test { get; private set; } = "initial value";
    }
}

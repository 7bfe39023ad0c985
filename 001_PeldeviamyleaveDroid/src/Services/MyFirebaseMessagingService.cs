/*
 * Receives Firebase messages. A data payload is only logged, while a notification payload is
 * posted as a system notification that opens the activity handling the com.peldevia.myleave
 * action. Every post uses notification ID 0, so a new message replaces the previous one instead of
 * stacking.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Util;
using Android.Widget;


using Firebase.Messaging;

namespace Peldevia.myleave.Droid.Services
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        const string TAG = "MyFirebaseMsgService";

        public override void OnMessageReceived(RemoteMessage message)
        {
            // Data and notification payloads are checked independently, so one message can go
            // through both branches.
            if (message.Data.Count > 0)
            {
                // The payload contents are only logged; handleNow does nothing beyond writing a
                // log line.
                Log.Debug(TAG, "Message data payload: " + message.Data?.ToString());
                handleNow();
            }

            // Check if message contains a notification payload.
            if (message.GetNotification() != null)
            {
                Log.Debug(TAG, "Message Notification Body: " + message.GetNotification().Body);
                SendNotification(message.GetNotification().Title, message.GetNotification().Body);
            }

        }

        void handleNow()
        {
            Log.Debug(TAG, "Short lived task is done.");
        }
        void SendNotification(string Title, string messageBody)
        {
            var NOTIFICATION_CHANNEL_ID = Application.Context.GetString(Resource.String.default_notification_channel_id);

            var NOTIFICATION_ID = 0;

            // With ClearTop, if the target activity is already running, the activities above it
            // are closed and it comes to the front instead of a new instance being stacked.
            var intent = new Intent("com.peldevia.myleave");            
            intent.AddFlags(ActivityFlags.ClearTop);
            // Request code 0 with OneShot; the intent opens the activity registered for the
            // "com.peldevia.myleave" action.
            var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.OneShot);

            // AutoCancel removes the notification when the user taps it, and the pending intent
            // then launches the activity.
            var notificationBuilder = new Notification.Builder(this)
                .SetSmallIcon(Resource.Drawable.silverlining)
                .SetContentTitle(Title)
                .SetContentText(messageBody)
                .SetAutoCancel(true)
                .SetContentIntent(pendingIntent);

            var notificationManager = NotificationManager.FromContext(this);

            // From API 26 a notification without a channel is not shown, so the channel is created
            // on every post; creating a channel that already exists with the same ID does not
            // duplicate it.
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                notificationBuilder.SetVisibility(NotificationVisibility.Public);
                notificationBuilder.SetChannelId(NOTIFICATION_CHANNEL_ID);
                NotificationChannel notificationChannel = new NotificationChannel(NOTIFICATION_CHANNEL_ID, "Channel human readable title", NotificationImportance.Default);
                notificationManager.CreateNotificationChannel(notificationChannel);
            }
            // Default sound and vibration take effect on older versions; on API 26 and later, the
            // channel's importance governs them instead.
            notificationBuilder.SetDefaults(NotificationDefaults.Sound | NotificationDefaults.Vibrate);
            notificationBuilder.SetAutoCancel(true);
            notificationManager.Notify(NOTIFICATION_ID, notificationBuilder.Build());
        }

        // Variant that also copies every data entry into the intent as string extras and logs each
        // key/value pair, so the opened activity can read the payload. It creates no channel.
        void SendNotification(string Title, string messageBody, IDictionary<string, string> data)
        {
            var intent = new Intent("com.peldevia.myleave");
            intent.AddFlags(ActivityFlags.ClearTop);
            foreach (var key in data.Keys)
            {
                intent.PutExtra(key, data[key]);
                Log.Debug(TAG, "Key: {0} Value: {1}", key, data[key]);
            }

            var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.OneShot);

            var notificationBuilder = new Notification.Builder(this)
                                      .SetSmallIcon(Resource.Drawable.silverlining)
                                      .SetContentTitle(Title)
                                      .SetContentText(messageBody)
                                      .SetAutoCancel(true)
                                      .SetContentIntent(pendingIntent);
            // Lock-screen visibility exists only from API 21, hence the version check.
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                notificationBuilder.SetVisibility(NotificationVisibility.Public);
            }
            notificationBuilder.SetDefaults(NotificationDefaults.Sound | NotificationDefaults.Vibrate);
            notificationBuilder.SetAutoCancel(true);

            var notificationManager = NotificationManager.FromContext(this);
            notificationManager.Notify(0, notificationBuilder.Build());
        }


    }
}

// The stand-in device's platform side: pushes (Firebase delivers `push TITLE | BODY` to the app's
// FirebaseMessagingService while the app is not on the screen, and as the c2dm RECEIVE broadcast to its
// receivers while it is), the file picker and camera that answer `file PATH`, the tray's channels, the
// per-phone Firebase identity made at app start, Play services' state, and the phone's external storage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Provider;
using Firebase.Messaging;

namespace StandIn
{
    public partial class Phone
    {
        internal readonly string DeviceSecret = Guid.NewGuid().ToString("N");
        internal Firebase.Iid.FirebaseInstanceId InstanceId;
        internal readonly Dictionary<string, NotificationChannel> Channels = new Dictionary<string, NotificationChannel>();
        internal readonly Dictionary<int, TrayEntry> Posted = new Dictionary<int, TrayEntry>();
        private int documents;

        // The actions another app on this phone answers: the camera and the document picker.
        internal static readonly Dictionary<string, string> OtherApps = new Dictionary<string, string>
        {
            [MediaStore.ActionImageCapture] = "com.android.camera",
            [Intent.ActionGetContent] = "com.android.documentsui",
        };

        internal static string Storage => Path.Combine(Path.GetTempPath(), "StandIn", "sdcard");

        // The app's service of this kind (found among the loaded types), created as Android creates a service.
        internal Service CreateService(Type kind)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a =>
            {
                try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
            }).FirstOrDefault(t => kind.IsAssignableFrom(t) && !t.IsAbstract);
            if (type == null || App == null)
                return null;
            var service = (Service)Create(type);
            service.BaseContext = App;
            return service;
        }

        // Google Play services' state on this phone (a ConnectionResult); Success unless taken away.
        public int PlayServices { get; set; }

        // Firebase makes the app's instance id and push token when the app starts.
        partial void AppCreated() => _ = Firebase.Iid.FirebaseInstanceId.Instance;

        partial void DeliverPush(string title, string body, ref bool delivered)
        {
            if (App == null)
                return;
            var data = new Dictionary<string, string> { ["title"] = title, ["body"] = body };
            delivered = Ui.Invoke(() =>
            {
                if (Top != null && Top.Life == 3)
                {
                    var intent = new Intent("com.google.android.c2dm.intent.RECEIVE");
                    foreach (var d in data)
                        intent.PutExtra(d.Key, d.Value);
                    SendBroadcast(intent);
                    return true;
                }
                var service = (FirebaseMessagingService)CreateService(typeof(FirebaseMessagingService));
                service?.OnMessageReceived(new RemoteMessage(data, new RemoteMessage.Notification(title, body)));
                return service != null;
            });
        }

        partial void AnswerFile(ExternalRequest request, string path, ref Intent result)
        {
            if (!System.IO.File.Exists(path))
                throw new FileNotFoundException("No file " + path);
            switch (request.Intent.Action)
            {
                case Intent.ActionGetContent:
                    var uri = "content://com.android.providers.downloads.documents/document/" + ++documents;
                    ContentResolver.Files[uri] = path;
                    result = new Intent { Data = Android.Net.Uri.Parse(uri) };
                    break;
                case MediaStore.ActionImageCapture:
                    // The camera writes its picture to the address the app gave in ExtraOutput.
                    if (request.Intent.Extras != null && request.Intent.Extras.Values.TryGetValue(MediaStore.ExtraOutput, out var output))
                        System.IO.File.Copy(path, ContentResolver.LocalPath((Android.Net.Uri)output), true);
                    result = new Intent();
                    break;
            }
        }
    }
}

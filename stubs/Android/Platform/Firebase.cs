// Stand-in for Firebase Cloud Messaging (Firebase.Iid, Firebase.Messaging) and Google Play services'
// availability check (the phone's PlayServices state); the instance id and token are made once per phone, at
// app start, the token asynchronously, which then tells the app's FirebaseInstanceIdService (OnTokenRefresh).
// Pushes come from the device (see Device.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Android.App;
using StandIn;

namespace Firebase.Iid
{
    public partial class FirebaseInstanceId : Java.Lang.Object
    {
        private readonly Phone phone;
        private string token;

        private FirebaseInstanceId(Phone phone)
        {
            this.phone = phone;
            Id = Hash("iid").Substring(0, 11);
            // The token comes later on the phone's UI queue, where the app's
            // FirebaseInstanceIdService hears of it; no server is asked.
            phone.Ui.Post(() =>
            {
                token = Hash("token");
                var service = (FirebaseInstanceIdService)phone.CreateService(typeof(FirebaseInstanceIdService));
                service?.OnTokenRefresh();
            });
        }

        public static FirebaseInstanceId Instance
        {
            get
            {
                var phone = Phone.Current;
                lock (phone)
                    return phone.InstanceId ?? (phone.InstanceId = new FirebaseInstanceId(phone));
            }
        }

        public string Id { get; }

        /// <summary>Null until the token has been made.</summary>
        public string Token => token;

        /// <summary>
        /// Made locally by hashing the phone's secret with the sender and scope, so it returns at
        /// once and never fails, unlike the real call, which asks the server and blocks.
        /// </summary>
        public string GetToken(string authorizedEntity, string scope) => Hash(authorizedEntity + "/" + scope);

        private string Hash(string what)
        {
            using (var sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(phone.DeviceSecret + what))).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }

    public abstract partial class FirebaseInstanceIdService : Service
    {
        public virtual void OnTokenRefresh()
        {
        }
    }
}

namespace Firebase.Messaging
{
    public abstract partial class FirebaseMessagingService : Service
    {
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }
    }

    public partial class RemoteMessage : Java.Lang.Object
    {
        private readonly Notification notification;

        internal RemoteMessage(IDictionary<string, string> data, Notification notification)
        {
            Data = data;
            this.notification = notification;
        }

        public IDictionary<string, string> Data { get; }

        public Notification GetNotification() => notification;

        public partial class Notification : Java.Lang.Object
        {
            internal Notification(string title, string body)
            {
                Title = title;
                Body = body;
            }

            public string Title { get; }
            public string Body { get; }
        }
    }
}

namespace Android.Gms.Common
{
    public static partial class ConnectionResult
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
        public const int ServiceDisabled = 3;
    }

    public partial class GoogleApiAvailability : Java.Lang.Object
    {
        private static readonly string[] names = { "SUCCESS", "SERVICE_MISSING", "SERVICE_VERSION_UPDATE_REQUIRED", "SERVICE_DISABLED" };

        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        public int IsGooglePlayServicesAvailable(Android.Content.Context context) => Phone.Current?.PlayServices ?? ConnectionResult.Success;

        public bool IsUserResolvableError(int errorCode) => errorCode >= ConnectionResult.ServiceMissing && errorCode <= ConnectionResult.ServiceDisabled;

        public string GetErrorString(int errorCode) => errorCode >= 0 && errorCode < names.Length ? names[errorCode] : "UNKNOWN_ERROR_CODE(" + errorCode + ")";
    }
}

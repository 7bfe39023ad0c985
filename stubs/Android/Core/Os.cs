// Stand-in for Android.OS: Bundle (the key/value bag of intents), Handler (posting work to the device's main
// thread, now or after a delay on the device clock), the build version, IBinder and IParcelable.
using System;
using System.Collections.Generic;
using StandIn;

namespace Android.OS
{
    public partial interface IParcelable
    {
    }

    public partial interface IBinder
    {
    }

    public partial class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public ICollection<string> KeySet() => Values.Keys;

        public string GetString(string key) => Values.TryGetValue(key, out var v) ? v as string : null;
    }

    public partial class Handler : Java.Lang.Object
    {
        private readonly UiThread thread;

        // A handler of the main thread's looper, the only looper on the device.
        public Handler()
        {
            thread = Phone.Current?.Ui;
            if (thread == null || !thread.IsCurrent)
                throw new InvalidOperationException("Can't create handler inside thread that has not called Looper.prepare()");
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            thread.Post(action, delayMillis, this);
            return true;
        }

        public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis) => PostDelayed(r.Run, delayMillis);
    }

    public enum BuildVersionCodes
    {
        Base11 = 11,
        N = 24,
        Q = 29
    }

    public static partial class Build
    {
        public static partial class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
        }
    }
}

// Stand-in for Android.Content: Context and ContextWrapper (starting activities, broadcasts, system services,
// resources), Intent and its flags, IntentFilter, BroadcastReceiver; and the launch-mode and orientation
// enums of Android.Content.PM. The work is done by the device (StandIn.Phone).
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using StandIn;

namespace Android.Content
{
    public abstract partial class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        private static readonly Res.Resources SharedResources = new Res.Resources();

        protected Context()
        {
        }

        protected Context(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public virtual Context ApplicationContext => Phone.Current.App;

        public virtual string PackageName => Phone.Current.PackageName;

        public virtual Res.Resources Resources => SharedResources;

        public string GetString(int resId) => Resources.GetString(resId);

        public virtual void StartActivity(Intent intent) => Phone.Current.StartActivity(this, intent, -1);

        public void StartActivity(System.Type type) => StartActivity(new Intent(this, type));

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            Phone.Current.Receivers.Add((receiver, filter, this));
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            // On Android this failure arrives as Java.Lang.IllegalArgumentException, while this
            // stub throws System.ArgumentException.
            if (Phone.Current.Receivers.RemoveAll(r => r.Receiver == receiver) == 0)
                throw new ArgumentException("Receiver not registered: " + receiver);
        }

        public virtual void SendBroadcast(Intent intent) => Phone.Current.SendBroadcast(intent);

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case LayoutInflaterService:
                    return LayoutInflater.From(this);
                case InputMethodService:
                    return new Android.Views.InputMethods.InputMethodManager();
                // Any other name gives null in this stub, while Android serves many more system
                // services, such as the window and connectivity services.
                default:
                    return null;
            }
        }

        public virtual void SetTheme(int resId)
        {
            Theme = resId;
        }

        internal int Theme { get; private set; }
    }

    public partial class ContextWrapper : Context
    {
        public ContextWrapper(Context baseContext)
        {
            BaseContext = baseContext;
        }

        protected ContextWrapper(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public Context BaseContext { get; internal set; }
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        GrantWriteUriPermission = 0x2,
        ClearTask = 0x8000,
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000
    }

    public partial class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        /// <summary>
        /// The package context is ignored in this stub, while Android uses its package together
        /// with the class to name the component.
        /// </summary>
        public Intent(Context packageContext, System.Type type)
        {
            ActivityType = type;
        }

        // [stand-in] The component: the activity class the intent names.
        public System.Type ActivityType { get; set; }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public string Type { get; private set; }

        public ActivityFlags Flags { get; set; }

        internal ICollection<string> Categories { get; } = new List<string>();

        public Bundle Extras { get; private set; }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent AddCategory(string category)
        {
            Categories.Add(category);
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            Data = null;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(name, value);

        public Intent PutExtra(string name, int value) => Put(name, value);

        public Intent PutExtra(string name, bool value) => Put(name, value);

        public Intent PutExtra(string name, IParcelable value) => Put(name, value);

        public string GetStringExtra(string name) => Extras?.GetString(name);

        private Intent Put(string name, object value)
        {
            (Extras = Extras ?? new Bundle()).Values[name] = value;
            return this;
        }

        public override string ToString() => "Intent { " + (Action != null ? "act=" + Action + " " : "") + (ActivityType != null ? "cmp=" + ActivityType.Name + " " : "") + (Data != null ? "dat=" + Data + " " : "") + "}";
    }

    public partial class IntentFilter : Java.Lang.Object
    {
        private readonly List<string> actions = new List<string>();

        public IntentFilter(string action)
        {
            actions.Add(action);
        }

        public bool HasAction(string action) => actions.Contains(action);
    }

    public abstract partial class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public partial class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3
    }

    public enum ScreenOrientation
    {
        Portrait = 1
    }
}

// Stand-in for the rest of Android.App and Android.Widget.DatePicker: AlertDialog, DialogFragment and
// DatePickerDialog (dialogs on the device's screen; the date picker is a field "date" to type a date into and an
// "ok" button), notifications (Builder, channels, NotificationManager posting to the device's tray),
// PendingIntent, Service, and the manifest attributes of services and providers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Widget;
using StandIn;

namespace Android.App
{
    public partial class AlertDialog : Dialog
    {
        private readonly List<(string Text, EventHandler<DialogClickEventArgs> Handler)> buttons = new List<(string, EventHandler<DialogClickEventArgs>)>();

        protected AlertDialog(Context context) : base(context) { }
        protected AlertDialog(Context context, int themeResId) : base(context, themeResId) { }

        public string Title { get; private set; }
        public string Message { get; private set; }
        public int Icon { get; private set; }

        public void SetTitle(string title) => Title = title;
        public void SetMessage(string message) => Message = message;
        public void SetIcon(int resId) => Icon = resId;
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => buttons.Add((text, handler));

        public partial class Builder : Java.Lang.Object
        {
            private readonly Context context;

            public Builder(Context context) { this.context = context; }

            public AlertDialog Create() => new AlertDialog(context);
        }
    }

    public partial class DatePickerDialog : AlertDialog, DatePicker.IOnDateChangedListener
    {
        private readonly IOnDateSetListener listener;

        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int month, int dayOfMonth) : this(context, 0, listener, year, month, dayOfMonth) { }

        public DatePickerDialog(Context context, int themeResId, IOnDateSetListener listener, int year, int monthOfYear, int dayOfMonth) : base(context, themeResId)
        {
            this.listener = listener;
            DatePicker = new DatePicker(context);
            DatePicker.Init(year, monthOfYear, dayOfMonth, this);
            var ok = new Button(context) { Id = Resources.Reference("@+id/ok"), Text = "OK" };
            ok.Click += (s, e) =>
            {
                listener?.OnDateSet(DatePicker, DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth);
                Dismiss();
            };
            var content = new LinearLayout(context) { Orientation = Orientation.Vertical };
            content.AddView(DatePicker);
            content.AddView(ok);
            SetContentView(content);
        }

        public DatePicker DatePicker { get; }

        public void OnDateChanged(DatePicker view, int year, int month, int dayOfMonth) => DatePicker.Init(year, month, dayOfMonth, this);

        public partial interface IOnDateSetListener
        {
            void OnDateSet(DatePicker view, int year, int month, int dayOfMonth);
        }
    }

    public partial class DialogFragment : Java.Lang.Object
    {
        public Activity Activity { get; private set; }
        public Dialog Dialog { get; private set; }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        /// <summary>
        /// In this stub the dialog is built and shown at once, so Dialog is set before Show
        /// returns. Android's DialogFragment adds itself through a fragment transaction that is
        /// committed later, so its dialog does not exist yet right after Show.
        /// </summary>
        public void Show(FragmentManager manager, string tag)
        {
            Activity = manager.Activity;
            Dialog = OnCreateDialog(null);
            Dialog.Show();
        }

        public void Dismiss() => Dialog?.Dismiss();
    }

    public enum NotificationImportance { None = 0, Min = 1, Low = 2, Default = 3, High = 4 }

    public enum NotificationVisibility { Secret = -1, Private = 0, Public = 1 }

    [Flags]
    public enum NotificationDefaults { Sound = 1, Vibrate = 2 }

    [Flags]
    public enum PendingIntentFlags { OneShot = 0x40000000 }

    public partial class PendingIntent : Java.Lang.Object
    {
        private PendingIntent(Intent intent) { Intent = intent; }

        public Intent Intent { get; }

        /// <summary>
        /// Context, requestCode and flags are ignored, and every call wraps the intent in a new
        /// PendingIntent. Android returns the existing PendingIntent for an equal intent and
        /// request code, and applies flags such as OneShot.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);
    }

    public partial class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
    }

    public partial class Notification : Java.Lang.Object
    {
        internal string ChannelId, Title, Text;
        internal int SmallIcon;
        internal bool AutoCancel;
        internal PendingIntent ContentIntent;
        internal NotificationVisibility Visibility;
        internal NotificationDefaults Defaults;

        public partial class Builder : Java.Lang.Object
        {
            private readonly Notification n = new Notification();

            public Builder(Context context) { }

            public Builder SetSmallIcon(int icon) => Set(() => n.SmallIcon = icon);
            public Builder SetContentTitle(string title) => Set(() => n.Title = title);
            public Builder SetContentText(string text) => Set(() => n.Text = text);
            public Builder SetAutoCancel(bool autoCancel) => Set(() => n.AutoCancel = autoCancel);
            public Builder SetContentIntent(PendingIntent intent) => Set(() => n.ContentIntent = intent);
            public Builder SetVisibility(NotificationVisibility visibility) => Set(() => n.Visibility = visibility);
            public Builder SetChannelId(string channelId) => Set(() => n.ChannelId = channelId);
            public Builder SetDefaults(NotificationDefaults defaults) => Set(() => n.Defaults = defaults);

            public Notification Build() => (Notification)n.MemberwiseClone();

            private Builder Set(Action set)
            {
                set();
                return this;
            }
        }
    }

    /// <summary>Posts to the device's tray; a notification replaces the app's earlier one with the same id.</summary>
    public partial class NotificationManager : Java.Lang.Object
    {
        private readonly Phone phone = Phone.Current;

        public static NotificationManager FromContext(Context context) => new NotificationManager();

        public void CreateNotificationChannel(NotificationChannel channel) => phone.Channels[channel.Id] = channel;

        /// <summary>
        /// This stub posts the entry whether or not ChannelId names a channel made through
        /// CreateNotificationChannel. On Android 8 and later, an app targeting those versions gets
        /// no notification shown for a channel that does not exist.
        /// </summary>
        public void Notify(int id, Notification notification)
        {
            lock (phone.Notifications)
            {
                if (phone.Posted.TryGetValue(id, out var old))
                    phone.Notifications.Remove(old);
                phone.Notifications.Add(phone.Posted[id] = new TrayEntry(notification.ChannelId, notification.Title, notification.Text));
            }
        }

        public void CancelAll()
        {
            lock (phone.Notifications)
            {
                phone.Notifications.RemoveAll(phone.Posted.Values.Contains);
                phone.Posted.Clear();
            }
        }
    }

    public abstract partial class Service : ContextWrapper
    {
        protected Service() : base((Context)null) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed partial class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }

        public string[] Actions { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed partial class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name) { Name = name; }

        public string Name { get; }
        public string Resource { get; set; }
    }
}

namespace Android.Content
{
    public partial class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }

        public int Which { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ContentProviderAttribute : Attribute
    {
        public ContentProviderAttribute(string[] authorities) { Authorities = authorities; }

        public string[] Authorities { get; }
        public bool Exported { get; set; }
        public bool GrantUriPermissions { get; set; }
    }
}

namespace Android.Widget
{
    /// <summary>A date picker whose date is typed into its field "date" (e.g. 2024-05-31); each change is
    /// reported to its listener with a zero-based month, as Android does.</summary>
    public partial class DatePicker : FrameLayout
    {
        private readonly EditText field;
        private IOnDateChangedListener listener;
        private bool setting;

        public DatePicker(Context context) : base(context)
        {
            field = new EditText(context) { Id = Resources.Reference("@+id/date") };
            field.TextChanged += (s, e) =>
            {
                if (!setting && DateTime.TryParse(field.Text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d))
                {
                    Show(d.Year, d.Month - 1, d.Day);
                    listener?.OnDateChanged(this, Year, Month, DayOfMonth);
                }
            };
            AddView(field);
        }

        public int Year { get; private set; }
        public int Month { get; private set; }
        public int DayOfMonth { get; private set; }
        public bool CalendarViewShown { get; set; }
        public bool SpinnersShown { get; set; } = true;

        public void Init(int year, int monthOfYear, int dayOfMonth, IOnDateChangedListener onDateChangedListener)
        {
            listener = onDateChangedListener;
            Show(year, monthOfYear, dayOfMonth);
        }

        private void Show(int year, int month, int day)
        {
            (Year, Month, DayOfMonth) = (year, month, day);
            setting = true;
            field.Text = new DateTime(year, month + 1, day).ToString("yyyy-MM-dd");
            setting = false;
        }

        public partial interface IOnDateChangedListener
        {
            void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth);
        }
    }
}

// The stand-in device: it starts the app as a phone does (the Application through its JNI constructor, then the
// MainLauncher activity), keeps the task's activities and drives their life cycle as Android does (launch modes,
// ClearTop, NewTask|ClearTask, finishing, results, moving the task to the back, external activities such as a
// file picker), holds the dialogs, toasts, notifications and broadcast receivers, and takes a person's input.
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace StandIn
{
    // A request the app made of another app (file picker, camera) with StartActivityForResult.
    public sealed partial class ExternalRequest
    {
        internal ExternalRequest(Activity activity, int requestCode, Intent intent)
        {
            Activity = activity;
            RequestCode = requestCode;
            Intent = intent;
        }

        public Activity Activity { get; }

        public int RequestCode { get; }

        public Intent Intent { get; }
    }

    // A notification in the tray.
    public sealed partial class TrayEntry
    {
        public TrayEntry(string channel, string title, string body)
        {
            Channel = channel;
            Title = title;
            Body = body;
        }

        public string Channel { get; }

        public string Title { get; }

        public string Body { get; }
    }

    public partial class Phone
    {
        private static int httpInFlight;

        private static readonly HttpCounter Counter = new HttpCounter();

        private Phone()
        {
            Ui = new UiThread(e =>
            {
                lock (Errors)
                    Errors.Add(e);
                Console.Error.WriteLine("crash: " + e);
            });
        }

        public static Phone Current { get; private set; }

        // HttpClient requests under way in this process.
        public static int HttpInFlight => Volatile.Read(ref httpInFlight);

        public UiThread Ui { get; }

        public Application App { get; private set; }

        public string PackageName { get; private set; }

        // The task, its root first.
        public List<Activity> Activities { get; } = new List<Activity>();

        public Activity Top => Activities.LastOrDefault();

        public bool InBackground { get; private set; }

        public ExternalRequest Pending { get; private set; }

        public List<Dialog> Dialogs { get; } = new List<Dialog>();

        public Dialog TopDialog => Dialogs.LastOrDefault(d => OwnerOf(d) == Top);

        public List<string> Toasts { get; } = new List<string>();

        public List<TrayEntry> Notifications { get; } = new List<TrayEntry>();

        public List<Exception> Errors { get; } = new List<Exception>();

        internal List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> Receivers { get; } = new List<(BroadcastReceiver, IntentFilter, Context)>();

        private readonly Dictionary<Dialog, Activity> dialogOwners = new Dictionary<Dialog, Activity>();
        private Type launcher;

        // Platform hook: what the platform starts with the app once Application.OnCreate has run.
        partial void AppCreated();

        public static Phone Start(Type applicationType)
        {
            Current?.Quit();
            var phone = Current = new Phone();
            phone.browserBase = phone.shownAddresses = Xamarin.Essentials.Browser.Opened.Count;
            var manifest = Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
            phone.PackageName = System.IO.File.Exists(manifest) ? (string)XDocument.Load(manifest).Root.Attribute("package") : applicationType.Namespace;
            // The app's own files folder is its Personal (documents) folder, as on Android.
            System.Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "StandIn", "data", phone.PackageName, "files")).FullName);
            phone.Ui.Invoke(() =>
            {
                phone.App = (Application)Create(applicationType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
                phone.App.OnCreate();
                phone.AppCreated();
                phone.launcher = applicationType.Assembly.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>(false)?.MainLauncher == true)
                    ?? throw new InvalidOperationException("No activity of " + applicationType.Assembly.GetName().Name + " is MainLauncher.");
                phone.Open();
            });
            return phone;
        }

        public void Quit()
        {
            Ui.Stop();
            if (Current == this)
                Current = null;
        }

        public void AdvanceTime(TimeSpan time) => Ui.Advance(time);

        // Returns when the UI queue is empty, no work waits for the thread pool, no HttpClient request is under way
        // and no post or timer is due within a second of device time, and that has held for 300 ms; false when
        // `timeout` passes first.
        public bool WaitIdle(TimeSpan? timeout = null)
        {
            if (Ui.IsCurrent)
                throw new InvalidOperationException("WaitIdle cannot run on the UI thread.");
            var watch = System.Diagnostics.Stopwatch.StartNew();
            long idleSince = -1;
            while (watch.Elapsed < (timeout ?? TimeSpan.FromSeconds(60)))
            {
                if (Ui.Busy(1000) || HttpInFlight > 0 || ThreadPool.PendingWorkItemCount > 0)
                    idleSince = -1;
                else if (idleSince < 0)
                    idleSince = watch.ElapsedMilliseconds;
                else if (watch.ElapsedMilliseconds - idleSince >= 300)
                    return true;
                Thread.Sleep(10);
            }
            return false;
        }

        internal void StartActivity(Context from, Intent intent, int requestCode)
        {
            var caller = from as Activity;
            // Implicit intents are not resolved against other apps. One started for a result
            // becomes the pending external request, and any other throws
            // ActivityNotFoundException, even where a device may have an app to handle it.
            if (intent.ActivityType != null)
                Ui.Post(() => Launch(intent, caller, requestCode));
            else if (caller != null && requestCode >= 0)
                Ui.Post(() =>
                {
                    Pending = new ExternalRequest(caller, requestCode, intent);
                    Settle(Enumerable.Empty<Activity>());
                });
            else
                throw new ActivityNotFoundException("No Activity found to handle " + intent);
        }

        private void Launch(Intent intent, Activity caller, int requestCode)
        {
            var type = intent.ActivityType;
            var attribute = type.GetCustomAttribute<ActivityAttribute>(false);
            var mode = attribute?.LaunchMode ?? LaunchMode.Multiple;
            bool singleTop = mode != LaunchMode.Multiple || intent.Flags.HasFlag(ActivityFlags.SingleTop);
            var leaving = new List<Activity>();
            Activity reuse = null;
            var existing = Activities.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
            if (intent.Flags.HasFlag(ActivityFlags.NewTask) && intent.Flags.HasFlag(ActivityFlags.ClearTask))
                leaving.AddRange(Activities);
            else if (existing != null && (intent.Flags.HasFlag(ActivityFlags.ClearTop) || mode == LaunchMode.SingleTask || mode == LaunchMode.SingleInstance))
            {
                // SingleInstance is handled here like SingleTask, inside the one task list; on
                // Android a singleInstance activity is always the only activity in its own task.
                leaving.AddRange(Activities.Skip(Activities.IndexOf(existing) + 1));
                if (singleTop)
                    reuse = existing;
                else
                    leaving.Add(existing);
            }
            else if (existing != null && existing == Top && singleTop)
                reuse = existing;
            foreach (var a in leaving)
            {
                Activities.Remove(a);
                a.IsFinishing = true;
            }
            if (reuse == null)
            {
                var activity = (Activity)Create(type);
                activity.Attach(App, intent, attribute?.Label);
                if (requestCode >= 0)
                {
                    activity.ResultTo = caller;
                    activity.RequestCode = requestCode;
                }
                Activities.Add(activity);
            }
            InBackground = false;
            Settle(leaving);
        }

        internal void Finish(Activity activity) => Ui.Post(() =>
        {
            bool inTask = Activities.Remove(activity);
            if (inTask && activity.ResultTo != null && activity.ResultTo.Life >= 0)
                activity.ResultTo.PendingResults.Add((activity.RequestCode, Result.Canceled, null));
            Settle(new[] { activity });
        });

        internal void FinishAffinity(Activity activity) => Ui.Post(() =>
        {
            var leaving = Activities.Take(Activities.IndexOf(activity) + 1).ToList();
            foreach (var a in leaving)
            {
                Activities.Remove(a);
                a.IsFinishing = true;
            }
            Settle(leaving);
        });

        internal bool MoveTaskToBack(Activity activity, bool nonRoot)
        {
            if (!nonRoot && activity != Activities.FirstOrDefault())
                return false;
            Ui.Post(() =>
            {
                InBackground = true;
                Settle(Enumerable.Empty<Activity>());
            });
            return true;
        }

        // Layout passes asked for while Settle runs: Android lays an activity out once it is resumed and the
        // messages queued in the meantime have run, so they are posted when Settle is done.
        internal List<Action> LayoutsAfterSettle;

        // Brings every activity to the state the task calls for, in Android's order: the leaving top pauses,
        // the new top is created / restarted and resumed, the ones below stop, the leaving ones are destroyed.
        private void Settle(IEnumerable<Activity> leaving)
        {
            LayoutsAfterSettle = new List<Action>();
            try
            {
                SettleActivities(leaving);
            }
            finally
            {
                var passes = LayoutsAfterSettle;
                LayoutsAfterSettle = null;
                passes.ForEach(pass => Ui.Post(pass));
            }
        }

        private void SettleActivities(IEnumerable<Activity> leaving)
        {
            var top = Top;
            bool foreground = !InBackground && Pending == null;
            foreach (var a in leaving.Concat(Activities).Where(a => a.Life == 3 && (a != top || !foreground)).ToList())
                Move(a, 2);
            if (top != null)
                Move(top, foreground ? 3 : Math.Max(top.Life, 1));
            foreach (var a in Activities.Where(a => (a != top || !foreground) && a.Life > 1).ToList())
                Move(a, 1);
            foreach (var a in leaving)
                Move(a, -1);
        }

        private void Move(Activity a, int target)
        {
            while (a.Life != target && a.Life >= 0)
            {
                if (a.Life < target && a.IsFinishing && a.Life > 0)
                    return;
                switch (a.Life)
                {
                    case 0:
                        a.Life = target < 0 ? -1 : 1;
                        if (target >= 0)
                            a.PerformCreate();
                        break;
                    case 1:
                        a.Life = target > 1 ? 2 : -1;
                        if (target > 1)
                            a.PerformStart();
                        else
                            Destroy(a);
                        break;
                    case 2:
                        a.Life = target > 2 ? 3 : 1;
                        if (target > 2)
                            a.PerformResume();
                        else
                            a.PerformStop();
                        break;
                    case 3:
                        a.Life = 2;
                        a.PerformPause();
                        break;
                }
            }
        }

        private void Destroy(Activity a)
        {
            foreach (var d in dialogOwners.Where(d => d.Value == a).Select(d => d.Key).ToList())
                HideDialog(d);
            a.PerformDestroy();
        }

        internal void ShowDialog(Dialog dialog)
        {
            var context = dialog.Context;
            while (context is ContextWrapper w && !(context is Activity))
                context = w.BaseContext;
            dialogOwners[dialog] = context as Activity ?? Top;
            Dialogs.Add(dialog);
        }

        internal void HideDialog(Dialog dialog)
        {
            Dialogs.Remove(dialog);
            dialogOwners.Remove(dialog);
        }

        private Activity OwnerOf(Dialog dialog) => dialogOwners.TryGetValue(dialog, out var a) ? a : null;

        internal void ShowToast(string text)
        {
            lock (Toasts)
                Toasts.Add(text);
        }

        internal void SendBroadcast(Intent intent)
        {
            foreach (var r in Receivers.Where(r => r.Filter.HasAction(intent.Action)).ToList())
                Ui.Post(() => r.Receiver.OnReceive(r.Context, intent));
        }

        private static object Create(Type type, params object[] args)
        {
            try
            {
                return Activator.CreateInstance(type, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        // Counts from the moment HttpClient takes a request (RequestStart, written before SendAsync returns)
        // until its response is read (RequestStop), through the System.Net.Http event source.
        private sealed class HttpCounter : EventListener
        {
            protected override void OnEventSourceCreated(EventSource source)
            {
                if (source.Name == "System.Net.Http")
                    EnableEvents(source, EventLevel.Informational);
            }

            protected override void OnEventWritten(EventWrittenEventArgs e)
            {
                if (e.EventName == "RequestStart")
                    Interlocked.Increment(ref httpInFlight);
                else if (e.EventName == "RequestStop")
                    Interlocked.Decrement(ref httpInFlight);
            }
        }
    }
}

// Stand-in for Android.App: Application, Activity (the life cycle the device drives when an Intent starts it,
// its window and content view, options menu, key and touch dispatch, results), Dialog (shown on the device's
// screen over its activity), the manifest attributes the device reads, and the platform FragmentManager handle.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using StandIn;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Icon { get; set; }

        public bool MainLauncher { get; set; }

        public LaunchMode LaunchMode { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; }

        public SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
    public sealed partial class ApplicationAttribute : Attribute
    {
        public bool Debuggable { get; set; }
    }

    public partial class Application : ContextWrapper
    {
        public Application() : base((Android.Content.Context)null)
        {
        }

        public Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public static Android.Content.Context Context => Phone.Current?.App;

        public override Android.Content.Context ApplicationContext => this;

        public virtual void OnCreate()
        {
        }
    }

    // The platform fragment manager of an activity (DialogFragment shows through it).
    public partial class FragmentManager : Java.Lang.Object
    {
        internal FragmentManager(Activity activity)
        {
            Activity = activity;
        }

        internal Activity Activity { get; }
    }

    public partial class Activity : ContextThemeWrapper
    {
        private string title;
        // 0 new, 1 created (or stopped), 2 started (or paused), 3 resumed, -1 destroyed.
        internal int Life;
        internal bool WasStopped;
        internal Activity ResultTo;
        internal int RequestCode = -1;
        internal readonly List<(int Code, Result Result, Intent Data)> PendingResults = new List<(int, Result, Intent)>();
        internal OptionMenu OptionsMenu;

        public Activity()
        {
            Window = new Window(this);
            FragmentManager = new FragmentManager(this);
        }

        public Intent Intent { get; set; }

        public bool IsFinishing { get; internal set; }

        public ScreenOrientation RequestedOrientation { get; set; }

        public Window Window { get; }

        public View CurrentFocus => Window.CurrentFocus;

        public FragmentManager FragmentManager { get; }

        public virtual LayoutInflater LayoutInflater => LayoutInflater.From(this);

        public MenuInflater MenuInflater => new MenuInflater(this);

        public string Title
        {
            get => title;
            set
            {
                title = value;
                OnTitleChanged();
            }
        }

        internal virtual void OnTitleChanged()
        {
        }

        internal void Attach(Context application, Intent intent, string label)
        {
            BaseContext = application;
            Intent = intent;
            title = label;
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        // The device drives the life cycle through these; the Fragment activity adds its fragments.
        internal virtual void PerformCreate() => OnCreate(null);

        internal virtual void PerformStart()
        {
            if (WasStopped)
                OnRestart();
            OnStart();
        }

        internal virtual void PerformResume()
        {
            foreach (var r in PendingResults.ToArray())
                OnActivityResult(r.Code, r.Result, r.Data);
            PendingResults.Clear();
            OnResume();
            if (OptionsMenu == null)
            {
                OptionsMenu = new OptionMenu();
                if (!OnCreateOptionsMenu(OptionsMenu))
                    OptionsMenu.Items.Clear();
            }
        }

        internal virtual void PerformPause() => OnPause();

        internal virtual void PerformStop()
        {
            WasStopped = true;
            OnStop();
        }

        internal virtual void PerformDestroy() => OnDestroy();

        public virtual void OnBackPressed() => Finish();

        public virtual bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if (keyCode != Keycode.Back)
                return false;
            e.Tracking = true;
            return true;
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        /// <summary>
        /// This stub hands the event straight to the view it names as its target, while Android
        /// routes a touch down through the window's view hierarchy.
        /// </summary>
        public virtual bool DispatchTouchEvent(MotionEvent ev) => ev.Target.OnTouch(ev);

        public virtual void SetContentView(int layoutResID)
        {
            Window.Decor.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, Window.Decor, true);
        }

        public virtual void SetContentView(View view) => Window.SetContent(view);

        public View FindViewById(int id) => Window.Decor.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            Phone.Current.Finish(this);
        }

        // Finishes this activity and those below it in the task.
        public void FinishAffinity() => Phone.Current.FinishAffinity(this);

        public bool MoveTaskToBack(bool nonRoot) => Phone.Current.MoveTaskToBack(this, nonRoot);

        public void StartActivityForResult(Intent intent, int requestCode) => Phone.Current.StartActivity(this, intent, requestCode);
    }

    public partial class Dialog : Java.Lang.Object
    {
        private bool created;
        internal bool Cancelable = true;
        internal bool CanceledOnTouchOutside = true;
        internal readonly List<int> Features = new List<int>();

        public Dialog(Context context) : this(context, 0)
        {
        }

        /// <summary>
        /// The theme id is ignored in this stub, while Android's Dialog builds its window with that
        /// theme.
        /// </summary>
        public Dialog(Context context, int themeResId)
        {
            Context = context;
            Window = new Window(context);
        }

        public Context Context { get; }

        public Window Window { get; }

        public bool IsShowing { get; private set; }

        /// <summary>
        /// This stub records every feature and always returns true, while Android returns whether
        /// the feature is supported and throws if it is requested after content has been added.
        /// </summary>
        public bool RequestWindowFeature(int featureId)
        {
            Features.Add(featureId);
            return true;
        }

        public void SetCancelable(bool flag) => Cancelable = flag;

        // As on Android, letting a touch outside cancel the dialog also makes it cancelable.
        public void SetCanceledOnTouchOutside(bool cancel)
        {
            if (cancel)
                Cancelable = true;
            CanceledOnTouchOutside = cancel;
        }

        public void SetContentView(int layoutResID)
        {
            Window.Decor.RemoveAllViews();
            LayoutInflater.From(Context).Inflate(layoutResID, Window.Decor, true);
        }

        public void SetContentView(View view) => Window.SetContent(view);

        public View FindViewById(int id) => Window.Decor.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual void Show()
        {
            if (IsShowing)
                return;
            if (!created)
            {
                created = true;
                OnCreate(null);
            }
            IsShowing = true;
            Phone.Current.ShowDialog(this);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            Phone.Current.HideDialog(this);
        }

        /// <summary>
        /// Here cancel only dismisses, while Android's Dialog also notifies its cancel listener
        /// first.
        /// </summary>
        public virtual void Cancel() => Dismiss();
    }
}

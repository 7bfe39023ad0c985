/*
 * Base for the app's portrait screens: it inflates the subclass's layout, sets up an optional
 * toolbar and runs an inactivity logout. A Java timer is restarted on every touch-down and on
 * pause, and when it fires LogOutTimerTask redirects to login. OnPause also stamps the time, so
 * that OnResume can redirect to login if more than TimeOutInMinutes passed in the background.
 * Login, PIN and related screens are exempt through checks on LayoutResource. It also shows a
 * loading overlay, hides the soft keyboard after taps outside the focused EditText and toggles a
 * keyboard extension bar, while GlobalLayoutListener writes keyboard visibility back onto the
 * activity.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.AppCompat;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Services;
using Peldevia.myleave.SharedLib.ViewModels;
using Java.Util;
using MvvmCross.ViewModels;
using MvvmCross.Logging;
using MvvmCross;
using Plugin.Fingerprint;
using Xamarin.Essentials;
using Peldevia.myleave.Droid.Services;
using Android.Content.Res;

namespace Peldevia.myleave.Droid.Activities
{
    /// <summary>
    /// Forces portrait and lets the window resize for the soft keyboard, so the content view
    /// shrinks when the keyboard opens, which is the height change GlobalLayoutListener measures.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    public abstract class BaseActivity<TViewModel> : MvxAppCompatActivity<TViewModel> where TViewModel : class, IMvxViewModel
    {
        /// <summary>
        /// Logger scoped to TViewModel; it stays null until CreateDebugLog runs inside OnCreate.
        /// </summary>
        protected IMvxLog Log;
        private Android.Content.BroadcastReceiver notificationBroadcastReceiver;
        public void CreateDebugLog()
        {
            var logProvider = Mvx.IoCProvider.Resolve<IMvxLogProvider>();
            Log = logProvider.GetLogFor<TViewModel>();
        }
        protected override void OnCreate(Bundle bundle)
        {
            // Set before base.OnCreate so the fingerprint plugin can resolve this activity for its
            // prompts from the start of creation.
            Plugin.Fingerprint.CrossFingerprint.SetCurrentActivityResolver(() => this);
            base.OnCreate(bundle);
            CreateDebugLog();

            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            // Subclasses must return the layout they really show, because OnResume and SetTimer
            // compare this same value to exempt login-related screens.
            SetContentView(LayoutResource);
            // Starts the inactivity countdown as soon as the screen is created.
            SetTimer();
            Toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);

            // A layout without a toolbar view simply gets no action bar, and ActionBarIcon can
            // then not be used.
            if (Toolbar != null)
            {
                SetSupportActionBar(Toolbar);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeButtonEnabled(true);
            }
        }

        /// <summary>
        /// The CurrentFocus check avoids reading a window token from a null view; NotAlways keeps a
        /// keyboard open if it was force-shown.
        /// </summary>
        protected void hideSoftKeyBoard()
        {
            InputMethodManager imm = (InputMethodManager)GetSystemService(InputMethodService);
            if (imm.IsAcceptingText && CurrentFocus != null)
            { // verify if the soft keyboard is open
                imm.HideSoftInputFromWindow(CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

            // A receiver is registered on each OnStart; OnStop unregisters it.
            IntentFilter intentFilter = new IntentFilter("com.google.android.c2dm.intent.RECEIVE");
            notificationBroadcastReceiver = new PeldeviaBroadcastReceiver();
            RegisterReceiver(notificationBroadcastReceiver, intentFilter);
        }

        protected override void OnResume()
        {
            base.OnResume();

            BaseViewModel baseViewModel = new BaseViewModel();
            // A fresh BaseViewModel is used only to read the time OnPause stored; with no stored
            // time the method does nothing, not even restart the timer.
            if (baseViewModel.EnteringBackgroundDateTime.HasValue)
            {
                TimeSpan timeElapsed = DateTime.Now.Subtract(baseViewModel.EnteringBackgroundDateTime.Value);
                // Example: paused at 14:00 and resumed at 14:11 gives 11 minutes, above the
                // 10-minute limit, so the user is redirected; resumed at 14:05, the timer is
                // restarted instead.
                if (timeElapsed.TotalMinutes > TimeOutInMinutes)
                {
                    // Redirect to login 
                    if(this.LayoutResource != Resource.Layout.Login &&
                        this.LayoutResource != Resource.Layout.Pin &&
                        this.LayoutResource != Resource.Layout.login_screen &&
                        this.LayoutResource != Resource.Layout.CheckVersion &&
                        this.LayoutResource != Resource.Layout.SettingsPin)
                    {
                        // This exempt list also includes CheckVersion, which SetTimer's list does
                        // not, so that screen gets a timer but is not redirected on resume.
                        baseViewModel.RedirectToLogin();
                    }
                }
                else
                {
                    SetTimer();
                }
            }
            
        }

        /// <summary>
        /// One limit serves both the resume check and the timer delay: 10 minutes becomes 10 ×
        /// 60000 = 600000 ms in SetTimer.
        /// </summary>
        double TimeOutInMinutes = 10;

        protected override void OnPause()
        {


            // Set Entering Background Date time
            BaseViewModel baseViewModel = new BaseViewModel(null, null, null);
            // OnResume reads EnteringBackgroundDateTime through a new BaseViewModel and compares
            // it with the current time.
            baseViewModel.EnteringBackgroundDateTime = DateTime.Now;

            base.OnPause();

            // The countdown keeps running while paused; OnStop cancels it.
            SetTimer();

        }

        protected override void OnStop()
        {
            base.OnStop();
            UnregisterReceiver(notificationBroadcastReceiver);

            // Once stopped, no timer fires, so a timeout from here on is caught only by the
            // elapsed-time check in OnResume.
            ResetTimer();
        }

        /// <summary>
        /// Cancels any pending logout and drops the reference; a second call finds null and does
        /// nothing, so every caller can reset without checking first.
        /// </summary>
        public void ResetTimer()
        {
            if (timer != null)
            {
                timer.Cancel();
                timer = null;
            }
        }

        /// <summary>
        /// At most one pending logout timer exists per activity, because SetTimer always resets
        /// before it schedules.
        /// </summary>
        Java.Util.Timer timer;

        public void SetTimer()
        {
            ResetTimer();

            // Each call restarts the countdown from zero, which is how touches and lifecycle
            // events extend the session; Login, Pin, login_screen and SettingsPin layouts get no
            // timer.
            if (LayoutResource != Resource.Layout.Login &&
                LayoutResource != Resource.Layout.Pin &&
                LayoutResource != Resource.Layout.login_screen &&
                LayoutResource != Resource.Layout.SettingsPin)
            {
                // The task holds this activity so that Run can cancel this activity's timer before
                // it redirects.
                LogOutTimerTask<TViewModel> timerTask = new LogOutTimerTask<TViewModel>() { Activity = this };
                timer = new Timer();
                long milliseconds = (long)(TimeOutInMinutes * 60000);
                // Java.Util.Timer runs the task once, on its own background thread, after the
                // delay.
                timer.Schedule(timerTask, milliseconds);
            }
        }


        public TViewModel ViewModel
        {
            get { return base.ViewModel; }
            set { base.ViewModel = value; }
        }
        /// <summary>
        /// Each subclass names its layout here; OnCreate inflates it, and the timeout code uses it
        /// to recognise login-related screens.
        /// </summary>
        protected abstract int LayoutResource { get; }

        protected int ActionBarIcon
        {
            set
            {
                // Write-only, and it needs Toolbar, which is null when the layout has no toolbar
                // view.
                Toolbar.SetNavigationIcon(value);
            }
        }

        public AndroidX.AppCompat.Widget.Toolbar Toolbar { get; set; }

        string _LoadingMessage;

        /// <summary>
        /// The getter reads the overlay's real visibility. The setter passes LoadingMessage even
        /// when it is null, so the default "LOADING" text applies only to direct ShowLoading calls.
        /// </summary>
        public bool Loading
        {
            get
            {
                return IsLoadingVisible();
            }
            set
            {
                if (value)
                {
                    ShowLoading(_LoadingMessage);
                }
                else
                {
                    HideLoading();
                }
            }
        }

        public string LoadingMessage
        {
            set { _LoadingMessage = value; }
            get { return _LoadingMessage; }
        }

        public void ShowLoading(string sMSG = "LOADING")
        {
            AnimateView(ViewStates.Visible, 0.8f, 200, sMSG);
        }

        public void HideLoading()
        {
            AnimateView(ViewStates.Gone, 0.0f, 200);
        }

        public bool IsLoadingVisible()
        {
            // The layout must contain an activityIndicator view; without one, reading Visibility
            // fails with a null reference.
            View progressIndicator = FindViewById<View>(Resource.Id.activityIndicator);
            return progressIndicator.Visibility == ViewStates.Visible;
        }

        private void AnimateView(ViewStates toVisibility, float toAlpha, int duration, string sMSG = "LOADING")
        {
            var view = FindViewById<View>(Resource.Id.activityIndicator);

            var txtViewLoadingMsg = view.FindViewById<TextView>(Resource.Id.txtLoadingMsg);
            // The text is rewritten on hide as well, which resets it to the default.
            txtViewLoadingMsg.Text = sMSG;

            bool show = toVisibility == ViewStates.Visible;

            // Visibility changes at once; the animation then moves alpha to 0.8 when showing and
            // to 0 otherwise, over duration ms, which both callers pass as 200.
            view.Visibility = toVisibility;

            view.Animate().SetDuration(duration)
                .Alpha(show ? toAlpha : 0.0f);
        }

        private string sClickedID = string.Empty;
                
        public override bool DispatchTouchEvent(MotionEvent ev)
        {
                      
            bool isKeyBoardOpen = false;
            // A null event shows the keyboard extension and reports the event as unhandled.
            if (ev == null)
            {
                isKeyBoardOpen = true;
                ShowKeyboardExtension(isKeyBoardOpen);
                return false;
            }
            else
            {
                // Dispatched first so that child views handle the touch before focus and keyboard
                // state are checked.
                bool returnFlag = base.DispatchTouchEvent(ev);
                if (ev.Action == MotionEventActions.Down)
                {
                    // Each touch-down restarts the logout countdown, which makes it an inactivity
                    // timeout.
                    SetTimer();

                    View v = CurrentFocus;
                    if (v is EditText)
                    {
                        // Call get global visible rect and pass the rect object.
                        Rect outRect = new Rect();
                        v.GetGlobalVisibleRect(outRect);
                        isKeyBoardOpen = true;
                        // Example: a focused EditText at (0,300)-(1080,420) and a tap at (540,900)
                        // lie apart, so the keyboard and the extension bar are hidden; a focus
                        // that is not an EditText also leaves the flag false.
                        if (!outRect.Contains((int)ev.GetX(), (int)ev.GetY()))
                        { // this means one tap outside the current edit text
                            InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                            imm.HideSoftInputFromWindow(v.WindowToken, 0);
                            isKeyBoardOpen = false;
                        }
                    }

                    ShowKeyboardExtension(isKeyBoardOpen);
                }

                return returnFlag;
            }



        }
        bool _IsKeyboardShown = false;
        /// <summary>
        /// GlobalLayoutListener writes this on each layout pass.
        /// </summary>
        public bool IsKeyboardShown
        {
            get
            {
                return _IsKeyboardShown;
            }
            set
            {
                _IsKeyboardShown = value;
            }
        }

        /// <summary>
        /// Scales by screen density: 200 dp on a screen of density 2.0 gives 400 px.
        /// </summary>
        private float DpToPx(float valueInDp)
        {
            DisplayMetrics metrics = Resources.DisplayMetrics;
            return TypedValue.ApplyDimension(ComplexUnitType.Dip, valueInDp, metrics);
        }

        /// <summary>
        /// Each call adds another KeyboardExtension view to mainLayout, so calling twice gives two
        /// bars; screens without mainLayout get none.
        /// </summary>
        public void LoadKeyboardExtension()
        {
            var layout = FindViewById<ViewGroup>(Resource.Id.mainLayout);
            if (layout != null)
            {
                LayoutInflater inflater = (LayoutInflater)GetSystemService(LayoutInflaterService);
                View newView = inflater.Inflate(Resource.Layout.KeyboardExtension, null);
                layout.SetFitsSystemWindows(true);
                layout.AddView(newView);
            }
        }

        /// <summary>
        /// Unlike ShowKeyboardExtension this has no null check, so the bar must have been loaded
        /// first.
        /// </summary>
        public void HideKeyboardExtension()
        {
            View layout = FindViewById(Resource.Id.KeyboardExtension);
            layout.Visibility = ViewStates.Invisible;
        }

        /// <summary>
        /// Invisible rather than Gone keeps the bar's space in the layout.
        /// </summary>
        public void ShowKeyboardExtension(bool flag)
        {
            View layout = FindViewById(Resource.Id.KeyboardExtension);
            if (layout != null)
            {
                if (flag)
                {
                    layout.Visibility = ViewStates.Visible;
                }
                else
                    layout.Visibility = ViewStates.Invisible;
            }
        }

        ///*
        /// This method is for suppressing the Keyboard for particular Edit Text
        /// and showing the custom keyboard in its place.This will disable the 
        /// Virtual Keyboard use as input
        /// Input -- Calling Activity--> custom keyboard, Edit box
        /// Return Type -- None
        /// */

        protected void disableSoftKeyboardForInput(EditText editText)
        {
            // Both branches set a plain text input type; API 11 and later also make the text
            // selectable, while older versions only keep the field focusable.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Base11)
            {
                editText.SetRawInputType(InputTypes.ClassText);
                editText.SetTextIsSelectable(true); //highlight text
            }
            else
            {
                editText.SetRawInputType(InputTypes.ClassText);
                editText.Focusable = true;
            }

        }


    }

    /// <summary>
    /// Infers whether the soft keyboard is open from how much shorter the watched view is than its
    /// root view, and stores the answer on the activity.
    /// </summary>
    public class GlobalLayoutListener<T> : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener where T : class, IMvxViewModel
    {
        BaseActivity<T> context; View view; 

        bool disposedValue = false;

        public GlobalLayoutListener(BaseActivity<T> context, View view)
        {
            this.context = context;
            this.view = view;
        }

        public void OnGlobalLayout()
        {
            // Example: a root of 1920 px and a view of 1100 px differ by 820; at density 2.625 the
            // 200 dp threshold is 525 px, so the keyboard counts as shown.
            int heightDiff = view.RootView.Height - view.Height;
            if (heightDiff > DpToPx(200))
            { // if height diff is more than 200 dp, that means the keyboard is visible
                context.IsKeyboardShown = true;

                
            }
            else
            {
                context.IsKeyboardShown = false;
            }
        }

        private float DpToPx(float valueInDp)
        {

            DisplayMetrics metrics = context.Resources.DisplayMetrics;
            return TypedValue.ApplyDimension(ComplexUnitType.Dip, valueInDp, metrics);
            
        }

        /// <summary>
        /// Only sets the flag; nothing else is released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }

    /// <summary>
    /// One-shot task scheduled by SetTimer; Run executes on the timer's background thread.
    /// </summary>
    public class LogOutTimerTask<T> : Java.Util.TimerTask where T : class, IMvxViewModel
    {
        /// <summary>
        /// SetTimer assigns this before scheduling, and Run uses it.
        /// </summary>
        public BaseActivity<T> Activity;
        public override void Run()
        {
            // Navigate to Login Screen

            Activity.ResetTimer();
            // The redirect goes through a fresh BaseViewModel, not through the activity's own view
            // model.
            BaseViewModel baseViewModel = new BaseViewModel(null, null, null);
            baseViewModel.RedirectToLogin();
        }
    }

    /// <summary>
    /// Plain exception that only passes its message on to Exception.
    /// </summary>
    public class HockeyAppSampleException : Exception
    {
        public HockeyAppSampleException(string msg)
            : base(msg)
        {

        }
    }
}

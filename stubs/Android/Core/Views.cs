// Stand-in for Android.Views: View (state, click / long click / focus events, lookup by id, the raw layout
// attributes), ViewGroup and its layout params, Window (a screen's view tree and focus), touch and key events.
// Visibility, enabled and focus are kept; a touch focuses a focusable-in-touch-mode view or clicks it, as on
// a phone.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public enum TextAlignment
    {
        Gravity = 1
    }

    public enum WindowFeatures
    {
        NoTitle = 1
    }

    [Flags]
    public enum SoftInput
    {
        AdjustResize = 0x10
    }

    public partial class View : Java.Lang.Object
    {
        public const int NoId = -1;
        private static readonly IReadOnlyDictionary<string, string> NoAttributes = new Dictionary<string, string>();
        private bool focusableInTouchMode;
        internal Window AttachedWindow;

        public View(Context context)
        {
            Context = context;
            Id = NoId;
        }

        public View(Context context, IAttributeSet attrs) : this(context)
        {
            if (attrs != null)
                ApplyAttributes(attrs);
        }

        /// <summary>
        /// The style attribute is ignored here; Android takes default attribute values from it.
        /// </summary>
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs)
        {
        }

        public Context Context { get; }

        public virtual int Id { get; set; }

        public virtual ViewStates Visibility { get; set; }

        public virtual bool Enabled { get; set; } = true;

        /// <summary>
        /// Setting this to false leaves FocusableInTouchMode set here, whereas Android's
        /// setFocusable(false) clears focusable-in-touch-mode as well.
        /// </summary>
        public bool Focusable { get; set; }

        public bool FocusableInTouchMode
        {
            get => focusableInTouchMode;
            set
            {
                focusableInTouchMode = value;
                if (value)
                    Focusable = true;
            }
        }

        public bool Clickable { get; set; }

        public bool IsFocused => Window?.Focus == this;

        public Java.Lang.Object Tag { get; set; }

        public ViewGroup Parent { get; internal set; }

        public View RootView
        {
            get
            {
                var v = this;
                while (v.Parent != null)
                    v = v.Parent;
                return v;
            }
        }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        // [stand-in] The raw XML attributes the view was inflated from ("android:id", "local:MvxBind", ...).
        public IReadOnlyDictionary<string, string> LayoutAttributes { get; private set; } = NoAttributes;

        public IBinder WindowToken => Window?.Token;

        public TextAlignment TextAlignment { get; set; }

        internal (int Left, int Top, int Right, int Bottom) Padding;

        internal bool FitsSystemWindows;

        internal Window Window => RootView.AttachedWindow;

        public event EventHandler Click;

        /// <summary>
        /// No long press is ever detected here, so a touch never raises LongClick, unlike Android,
        /// which raises it for a held press.
        /// </summary>
        public event EventHandler<LongClickEventArgs> LongClick;

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public void SetPadding(int left, int top, int right, int bottom) => Padding = (left, top, right, bottom);

        public void SetFitsSystemWindows(bool fitSystemWindows) => FitsSystemWindows = fitSystemWindows;

        public virtual bool PerformClick()
        {
            if (Click == null)
                return false;
            Click(this, EventArgs.Empty);
            return true;
        }

        public bool RequestFocus()
        {
            var window = Window;
            // Focus follows touch-mode rules only: a view that is focusable but not focusable in
            // touch mode never gets it. A ViewGroup also does not pass the request on to its
            // children as Android's does.
            if (window == null || !FocusableInTouchMode || !Enabled || !IsShown)
                return false;
            window.SetFocus(this);
            return true;
        }

        internal void OnFocusChanged(bool hasFocus) => FocusChange?.Invoke(this, new FocusChangeEventArgs(hasFocus));

        // Visible itself and all its ancestors.
        public bool IsShown => Visibility == ViewStates.Visible && (Parent == null || Parent.IsShown);

        public View FindViewById(int id) => id == NoId ? null : FindView(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        internal virtual View FindView(int id) => Id == id ? this : null;

        private bool layoutPending;

        // Asks for a layout pass on the UI thread (once, however often it is asked), as requestLayout does; asked while
        // the phone settles its activities, it is posted once they are settled.
        internal void ScheduleLayout()
        {
            var phone = StandIn.Phone.Current;
            if (phone == null)
            {
                OnLayoutPass();
                return;
            }
            if (layoutPending)
                return;
            layoutPending = true;
            Action pass = () =>
            {
                layoutPending = false;
                OnLayoutPass();
            };
            if (phone.LayoutsAfterSettle != null && phone.Ui.IsCurrent)
                phone.LayoutsAfterSettle.Add(pass);
            else
                phone.Ui.Post(pass);
        }

        internal virtual void OnLayoutPass()
        {
        }

        // Applies the attributes every view reads; subclasses read their own after calling this.
        internal virtual void ApplyAttributes(IAttributeSet attrs)
        {
            LayoutAttributes = attrs.Attributes;
            var a = attrs.GetAttributeValue(AttributeSet.AndroidNs, "id");
            if (a != null)
                Id = Android.Content.Res.Resources.Reference(a);
            a = attrs.GetAttributeValue(AttributeSet.AndroidNs, "visibility");
            if (a != null)
                Visibility = a == "gone" ? ViewStates.Gone : a == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            if (attrs.GetAttributeValue(AttributeSet.AndroidNs, "enabled") == "false")
                Enabled = false;
            if ((a = attrs.GetAttributeValue(AttributeSet.AndroidNs, "focusable")) != null)
                Focusable = a == "true";
            if ((a = attrs.GetAttributeValue(AttributeSet.AndroidNs, "focusableInTouchMode")) != null)
                FocusableInTouchMode = a == "true";
            if ((a = attrs.GetAttributeValue(AttributeSet.AndroidNs, "clickable")) != null)
                Clickable = a == "true";
        }

        // A finger on the view: touch down focuses a view that takes focus in touch mode, lifting it clicks
        // when the touch did not just take focus. A disabled view swallows the touch.
        internal virtual bool OnTouch(MotionEvent e)
        {
            // The touch is consumed whether or not the view is clickable, while Android's
            // onTouchEvent returns false for a view that is neither clickable nor long-clickable.
            if (!Enabled)
                return true;
            if (e.Action == MotionEventActions.Down)
                e.TookFocus = FocusableInTouchMode && !IsFocused && RequestFocus();
            else if (e.Action == MotionEventActions.Up && !e.TookFocus)
                PerformClick();
            return true;
        }

        public partial interface IOnFocusChangeListener
        {
            void OnFocusChange(View v, bool hasFocus);
        }

        public partial class FocusChangeEventArgs : EventArgs
        {
            /// <summary>
            /// The flag is dropped and these arguments have no HasFocus property, unlike
            /// Mono.Android's FocusChangeEventArgs. A handler can read the sender's IsFocused,
            /// which Window.SetFocus has already updated when the event fires.
            /// </summary>
            public FocusChangeEventArgs(bool hasFocus)
            {
            }
        }

        public partial class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }
    }

    public partial class ViewGroup : View
    {
        private readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int ChildCount => children.Count;

        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public void AddView(View child) => AddView(child, -1, child.LayoutParameters);

        public void AddView(View child, int index) => AddView(child, index, child.LayoutParameters);

        public void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child.Parent != null)
                throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.Parent = this;
            child.LayoutParameters = @params ?? child.LayoutParameters;
            // An index past the end appends here, where Android throws IndexOutOfBoundsException.
            children.Insert(index < 0 || index > children.Count ? children.Count : index, child);
        }

        public virtual void RemoveView(View view)
        {
            if (children.Remove(view))
                Detach(view);
        }

        public virtual void RemoveAllViews()
        {
            foreach (var child in children.ToList())
                RemoveView(child);
        }

        private void Detach(View view)
        {
            var window = Window;
            if (window?.Focus != null && window.Focus.RootView == view)
                window.SetFocus(null);
            view.Parent = null;
        }

        internal IReadOnlyList<View> Children => children;

        // The children on the screen now (a pager shows one page, a closed drawer none of its drawer).
        internal virtual IEnumerable<View> ShownChildren => children;

        internal override View FindView(int id)
        {
            if (Id == id)
                return this;
            foreach (var child in children)
            {
                var found = child.FindView(id);
                if (found != null)
                    return found;
            }
            return null;
        }

        public partial class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public partial class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public int TopMargin { get; set; }

            public int BottomMargin { get; set; }

            // Nothing is laid out by size here, so margins are taken and not kept.
            public void SetMargins(int left, int top, int right, int bottom)
            {
            }
        }
    }

    // A screen's window: its decor (the content frame) and the view that has focus.
    public partial class Window : Java.Lang.Object
    {
        private sealed class WindowToken : Java.Lang.Object, IBinder
        {
        }

        internal readonly IBinder Token = new WindowToken();

        internal Window(Context context)
        {
            Decor = new FrameLayout(context) { Id = Android.Resource.Id.Content };
            Decor.AttachedWindow = this;
        }

        internal FrameLayout Decor { get; }

        internal View Focus { get; private set; }

        public View CurrentFocus => Focus;

        internal void SetFocus(View view)
        {
            var old = Focus;
            if (old == view)
                return;
            Focus = view;
            old?.OnFocusChanged(false);
            view?.OnFocusChanged(true);
        }

        internal void SetContent(View view)
        {
            Decor.RemoveAllViews();
            Decor.AddView(view);
        }
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1
    }

    public sealed partial class MotionEvent : Java.Lang.Object
    {
        internal MotionEvent(MotionEventActions action, View target)
        {
            Action = action;
            Target = target;
        }

        public MotionEventActions Action { get; }

        // [stand-in] The view under the finger.
        internal View Target { get; }

        internal bool TookFocus;

        /// <summary>
        /// Coordinates are always 0 here; Android gives the touch position within the view.
        /// </summary>
        public float GetX() => 0;

        public float GetY() => 0;
    }

    public enum Keycode
    {
        Back = 4
    }

    public enum KeyEventActions
    {
        Down = 0
    }

    public partial class KeyEvent : Java.Lang.Object
    {
        /// <summary>
        /// The key code is dropped here, so the event cannot tell which key it was, unlike
        /// Android's KeyEvent.
        /// </summary>
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
        }

        public KeyEventActions Action { get; }

        public int RepeatCount { get; internal set; }

        internal bool Tracking;
    }

    public partial class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper() : base((Context)null)
        {
        }
    }
}

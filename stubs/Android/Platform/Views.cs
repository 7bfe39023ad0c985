// Stand-in for the parts of Android.Views / Android.Widget that touch drawing, animation and the soft keyboard:
// backgrounds and colours kept on views (a layout's android:background read as its drawable), view
// animations whose listeners hear start and end on the UI thread after the animation's duration (read from
// res/anim), ViewPropertyAnimator, the keyboard's InputMethodManager, ViewTreeObserver's layout listener.
using System;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Views.Animations;
using StandIn;

namespace Android.Views
{
    public partial class View
    {
        private Drawable background;

        public int Width { get; internal set; }
        public int Height { get; internal set; }
        public Animation Animation { get; private set; }

        public Drawable Background
        {
            get => background ?? (background = LayoutAttributes.TryGetValue("android:background", out var b) ? Drawable.FromReference(b) : null);
            set => background = value;
        }

        public void SetBackgroundColor(Color color) => background = new ColorDrawable(color);

        // [stand-in] What the device's `show` adds after the view's id and type, for views that hold no text: by
        // default the texts the view draws on itself.
        internal virtual string ScreenState
        {
            get
            {
                var canvas = new Canvas();
                OnDraw(canvas);
                return canvas.Texts.Count == 0 ? null : string.Join(" ", canvas.Texts.Select(t => "\"" + t + "\""));
            }
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        /// <summary>Nothing is laid out on the stand-in screen, so no view has a visible rectangle.</summary>
        public bool GetGlobalVisibleRect(Rect r) => false;

        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator();

        public void StartAnimation(Animation animation)
        {
            ClearAnimation();
            Animation = animation;
            animation.Start();
        }

        public void ClearAnimation()
        {
            Animation?.Detach();
            Animation = null;
        }
    }

    public partial class Window
    {
        public Drawable BackgroundDrawable { get; private set; }

        public void SetBackgroundDrawable(Drawable drawable) => BackgroundDrawable = drawable;
    }

    public partial class ViewPropertyAnimator : Java.Lang.Object
    {
        public long Duration { get; private set; }
        public float? TargetAlpha { get; private set; }

        public ViewPropertyAnimator SetDuration(long duration)
        {
            Duration = duration;
            return this;
        }

        public ViewPropertyAnimator Alpha(float value)
        {
            TargetAlpha = value;
            return this;
        }
    }

    public partial class ViewTreeObserver : Java.Lang.Object
    {
        public partial interface IOnGlobalLayoutListener
        {
            void OnGlobalLayout();
        }
    }
}

namespace Android.Graphics.Drawables
{
    public partial class Drawable
    {
        // "@drawable/x" is read from res/drawable/x.xml (a <transition> gives a TransitionDrawable), "#rrggbb" is a colour.
        internal static Drawable FromReference(string value)
        {
            if (value.StartsWith("#"))
                return new ColorDrawable(Color.ParseColor(value));
            if (!value.StartsWith("@drawable/"))
                return new Drawable();
            return FromResource(Resources.Reference(value));
        }

        internal static Drawable FromResource(int id) =>
            XDocument.Load(Resources.FileOf(id, "drawable")).Root.Name.LocalName == "transition" ? new TransitionDrawable() : new Drawable();
    }
}

namespace Android.Content
{
    public partial class Context
    {
        public Drawable GetDrawable(int id) => Drawable.FromResource(id);
    }
}

namespace Android.Widget
{
    public partial class TextView
    {
        public Color TextColor { get; private set; }
        public InputTypes RawInputType { get; private set; }

        public void SetTextColor(Color color) => TextColor = color;

        public void SetRawInputType(InputTypes type) => RawInputType = type;
    }

    public partial class ImageView
    {
        public Drawable Drawable { get; private set; }
        public Bitmap Bitmap { get; private set; }

        public void SetImageDrawable(Drawable drawable) => Drawable = drawable;

        public void SetImageBitmap(Bitmap bm) => Bitmap = bm;
    }
}

namespace Android.Views.Animations
{
    public partial class Animation : Java.Lang.Object
    {
        private IAnimationListener listener;
        private bool started, ended;

        public long Duration { get; set; }

        public void SetAnimationListener(IAnimationListener listener) => this.listener = listener;

        // Starts on the next frame of the UI thread and ends after its duration, as a view animation does.
        internal void Start()
        {
            started = ended = false;
            var ui = Phone.Current?.Ui;
            ui?.Post(() =>
            {
                started = true;
                listener?.OnAnimationStart(this);
                ui.Post(Detach, Duration, this);
            }, 0, this);
        }

        internal void Detach()
        {
            Phone.Current?.Ui.Remove(this);
            if (!started || ended)
                return;
            ended = true;
            listener?.OnAnimationEnd(this);
        }

        public partial interface IAnimationListener
        {
            void OnAnimationStart(Animation animation);
            void OnAnimationEnd(Animation animation);
            void OnAnimationRepeat(Animation animation);
        }
    }

    public static partial class AnimationUtils
    {
        public static Animation LoadAnimation(Context context, int id)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var root = XDocument.Load(Resources.FileOf(id, "anim")).Root;
            long duration = root.DescendantsAndSelf().Select(e => (long?)e.Attribute(android + "duration") + ((long?)e.Attribute(android + "startOffset") ?? 0) ?? 0).Max();
            return new Animation { Duration = duration };
        }
    }
}

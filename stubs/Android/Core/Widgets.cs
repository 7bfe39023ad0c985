// Stand-in for the basic Android.Widget views: TextView (its text raises TextChanged on every set, as
// Android's does), EditText, Button, ImageView, CompoundButton (a click toggles it, a change of Checked raises
// CheckedChange), CheckBox, Switch, the layouts, ProgressBar, and Toast (shown on the device's screen).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Text;
using Android.Util;
using Android.Views;
using StandIn;

namespace Android.Text
{
    public partial class TextChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Android's TextChangedEventArgs also keeps before and after, as BeforeCount and
        /// AfterCount; this stub drops both and keeps only Text and Start.
        /// </summary>
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after)
        {
            Text = text;
            Start = start;
        }

        public IEnumerable<char> Text { get; }

        public int Start { get; }
    }
}

namespace Android.Widget
{
    public partial class TextView : View
    {
        private string text = "";

        public TextView(Context context) : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public virtual string Text
        {
            get => text;
            set
            {
                var before = text;
                text = value ?? "";
                TextChanged?.Invoke(this, new TextChangedEventArgs(text, 0, before.Length, text.Length));
            }
        }

        public string Hint { get; set; }

        internal int HeightPixels;
        internal int[] CompoundDrawables;
        internal bool TextIsSelectable;

        public void SetText(Java.Lang.ICharSequence text, BufferType type) => Text = text?.ToString();

        /// <summary>
        /// This only records the height here; on Android, SetHeight also makes the view exactly
        /// that many pixels tall and requests a new layout.
        /// </summary>
        public void SetHeight(int pixels) => HeightPixels = pixels;

        public void SetCompoundDrawablesRelativeWithIntrinsicBounds(int start, int top, int end, int bottom) => CompoundDrawables = new[] { start, top, end, bottom };

        public void SetTextIsSelectable(bool selectable) => TextIsSelectable = selectable;

        internal override void ApplyAttributes(IAttributeSet attrs)
        {
            base.ApplyAttributes(attrs);
            text = Resources.Text(attrs.GetAttributeValue(AttributeSet.AndroidNs, "text")) ?? "";
            Hint = Resources.Text(attrs.GetAttributeValue(AttributeSet.AndroidNs, "hint"));
        }

        public enum BufferType
        {
            Normal = 0,
            Spannable = 1
        }
    }

    public partial class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
            FocusableInTouchMode = Clickable = true;
        }

        public EditText(Context context, IAttributeSet attrs) : base(context, null)
        {
            FocusableInTouchMode = Clickable = true;
            if (attrs != null)
                ApplyAttributes(attrs);
        }
    }

    public partial class Button : TextView
    {
        public Button(Context context) : base(context)
        {
            Clickable = true;
        }

        public Button(Context context, IAttributeSet attrs) : base(context, null)
        {
            Clickable = true;
            if (attrs != null)
                ApplyAttributes(attrs);
        }
    }

    public abstract partial class CompoundButton : Button
    {
        private bool isChecked;

        protected CompoundButton(Context context) : base(context)
        {
        }

        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public virtual void Toggle() => Checked = !Checked;

        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        internal override void ApplyAttributes(IAttributeSet attrs)
        {
            base.ApplyAttributes(attrs);
            isChecked = attrs.GetAttributeValue(AttributeSet.AndroidNs, "checked") == "true";
        }

        public partial class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }

    public partial class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }

        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public partial class Switch : CompoundButton
    {
        public Switch(Context context) : base(context)
        {
        }

        public Switch(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public partial class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        internal int ImageResource;

        public void SetImageResource(int resId) => ImageResource = resId;

        public sealed partial class ScaleType : Java.Lang.Object
        {
        }
    }

    public partial class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context)
        {
        }

        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public partial class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public Orientation Orientation { get; set; }

        public new partial class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public partial class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public partial class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public partial class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public enum ToastLength
    {
        /// <summary>
        /// Only Long is defined in this stub; Android's ToastLength also has Short, with the value
        /// 0.
        /// </summary>
        Long = 1
    }

    public partial class Toast : Java.Lang.Object
    {
        private string text;

        /// <summary>
        /// The context and duration are ignored, and Show only adds the text to the phone's Toasts
        /// list; an Android toast is drawn on the screen for the time its duration names.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };

        public void Show() => Phone.Current.ShowToast(text);
    }
}

// Stand-in for Android.Text and Android.Text.Style: a SpannableStringBuilder holding its text and the spans set on it.
using System.Collections.Generic;
using Android.Graphics;

namespace Android.Text
{
    public enum SpanTypes { InclusiveExclusive = 17, InclusiveInclusive = 18, ExclusiveExclusive = 33, ExclusiveInclusive = 34 }

    [System.Flags]
    public enum InputTypes { ClassText = 1 }

    public partial class SpannableStringBuilder : Java.Lang.Object, Java.Lang.ICharSequence
    {
        private readonly string text;

        public SpannableStringBuilder(string text) { this.text = text ?? ""; }

        public List<(Java.Lang.Object What, int Start, int End, SpanTypes Flags)> Spans { get; } = new List<(Java.Lang.Object, int, int, SpanTypes)>();

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            // A bad range throws System.IndexOutOfRangeException here, whereas Android throws
            // IndexOutOfBoundsException.
            if (start < 0 || end > text.Length || start > end)
                throw new System.IndexOutOfRangeException($"setSpan ({start} ... {end}) ends beyond length {text.Length}");
            Spans.Add((what, start, end, flags));
        }

        public override string ToString() => text;
    }
}

namespace Android.Text.Style
{
    public partial class UnderlineSpan : Java.Lang.Object
    {
    }

    public partial class StyleSpan : Java.Lang.Object
    {
        public StyleSpan(TypefaceStyle style) { Style = style; }

        public TypefaceStyle Style { get; }
    }

    public partial class ForegroundColorSpan : Java.Lang.Object
    {
        public ForegroundColorSpan(Color color) { ForegroundColor = color; }

        public Color ForegroundColor { get; }
    }
}

// Stand-in for Android.Util's DisplayMetrics, TypedValue and Log: the device's screen is 1080 x 1920 pixels at
// density 3 (xxhdpi); log lines go to the trace listeners, as logcat would hold them.
using System.Diagnostics;

namespace Android.Util
{
    public partial class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public float Density { get; set; } = 3f;
    }

    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2 }

    public static partial class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) =>
            unit == ComplexUnitType.Px ? value : value * metrics.Density;
    }

    public static partial class Log
    {
        public static int Debug(string tag, string msg)
        {
            Trace.WriteLine($"D/{tag}: {msg}");
            return msg.Length;
        }

        public static int Debug(string tag, string format, params object[] args) => Debug(tag, string.Format(format, args));
    }
}

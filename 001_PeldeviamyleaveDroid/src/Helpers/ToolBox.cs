using Android.Content;
using Android.Graphics;
using Android.Util;

namespace Peldevia.myleave.Droid.Helpers
{
    public static class ToolBox
    {
        public static float pxFromDp(Context context, float dp)
        {
            return TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, context.Resources.DisplayMetrics);
        }

        /// <summary>
        /// A rectangle whose chosen corners (top-left, top-right, bottom-right, bottom-left) are
        /// rounded by rx, ry and the others square.
        /// </summary>
        public static Path RoundedRect(float left, float top, float right, float bottom, float rx, float ry, bool tl, bool tr, bool br, bool bl)
        {
            var path = new Path();
            path.AddRoundRect(new RectF(left, top, right, bottom), new[]
            {
                tl ? rx : 0, tl ? ry : 0, tr ? rx : 0, tr ? ry : 0,
                br ? rx : 0, br ? ry : 0, bl ? rx : 0, bl ? ry : 0
            }, Path.Direction.Cw);
            return path;
        }
    }
}

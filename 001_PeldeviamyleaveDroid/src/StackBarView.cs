/*
 * Draws a horizontal bar split into up to three colored segments laid end to end, each as wide as
 * its fraction of the view width and labelled at its center. The three Paints are created in init,
 * which every constructor calls, and can be replaced through the public properties. Fractions,
 * labels and BarHeight should be set before the view draws; setting them does not trigger a
 * redraw. Segments with a zero fraction are skipped, and the rounding of each segment's shape
 * depends on which neighbouring segments are present.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Graphics;
using Android.Widget;
using Android.OS;
using Android.Runtime;
using Android.Graphics.Drawables;

using Peldevia.myleave.Droid.Helpers;

namespace Peldevia.myleave.Droid
{
    public class StackBarView : View
    {
        private Context mContext;

        public Paint BarBackgroundColorFirst { get; set; }
        public Paint BarBackgroundColorSecond { get; set; }
        public Paint BarBackgroundColorThird { get; set; }
        public float progressPecentFirst { get; set; }
        public float progressPecentSecond { get; set; }
        public float progressPecentThird { get; set; }
        public string TextLabel1 { get;set; }
        public string TextLabel2 { get; set; }
        public string TextLabel3 { get; set; }
        public int BarHeight { get; set; }
        public int FullWith { get; set; }

        public StackBarView(Context context) : base(context)
        {
            init(context);
        }

        public StackBarView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            init(context);
        }

        public StackBarView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            init(context);
        }

        void init(Context ctx)
        {
            mContext = ctx;
            BarBackgroundColorFirst = new Paint();
            BarBackgroundColorFirst.Color = Color.ParseColor("#f56954");
            BarBackgroundColorSecond = new Paint();
            BarBackgroundColorSecond.Color = Color.ParseColor("#f39c12");
            BarBackgroundColorThird = new Paint();
            BarBackgroundColorThird.Color = Color.ParseColor("#00a65a");
        }

        protected override void OnDraw(Canvas canvas)
        {
            // A fraction above 1 clamps to the full width. With Width 300 and fractions 0.5, 0.3
            // and 0.2, the segments span 0–150, 150–240 and 240–300.
            float barfirstWidthPixel = progressPecentFirst > 1 ? Width : Width * progressPecentFirst;
            RectF backgroundBar1 = new RectF(0, 0, barfirstWidthPixel, BarHeight);
            //Custom Paint for text
            Paint paintFirst = new Paint();
            paintFirst.Color = Color.White;
            paintFirst.TextSize = ToolBox.pxFromDp(this.Context, 16);
            paintFirst.TextAlign = Paint.Align.Center;
            string text = TextLabel1;
            // A partial first segment passes the flag pattern true,false,false,true; a full one
            // (fraction 1 or more) passes all four flags as true.
            if (progressPecentFirst > 0 && progressPecentFirst < 1)
            {
                var pathF = ToolBox.RoundedRect(0, 0, barfirstWidthPixel, BarHeight, 20, 20, true, false, false, true);
                canvas.DrawPath(pathF, BarBackgroundColorFirst);

            }
            if (progressPecentFirst > 0 && progressPecentFirst >= 1)
            {
                var pathF = ToolBox.RoundedRect(0, 0, barfirstWidthPixel, BarHeight, 20, 20, true, true, true, true);
                canvas.DrawPath(pathF, BarBackgroundColorFirst);
            }

            // Labels appear only for fractions above 0.2, so in the 0.5/0.3/0.2 example the third
            // label is left out. The baseline sits at BarHeight / 1.5, e.g. 40 for a 60-pixel bar,
            // and x is the segment's midpoint, 75 for the first segment.
            if (progressPecentFirst > 0 && progressPecentFirst > 0.2)
            {
                canvas.DrawText(text, barfirstWidthPixel / 2, (float)((float)BarHeight / 1.5), paintFirst);
            }

            float barSecondWidthPixel = progressPecentSecond > 1 ? Width : Width * progressPecentSecond;
            //Custom Paint for text
            Paint paintSecond = new Paint();
            paintSecond.Color = Color.White;
            paintSecond.TextSize = ToolBox.pxFromDp(this.Context, 16);
            paintSecond.TextAlign = Paint.Align.Center;
            string textS = TextLabel2;
            // A full second segment is drawn from x 0, not from the end of the first segment, so
            // it also covers the first segment's area.
            if (progressPecentSecond > 0 && progressPecentSecond >= 1)
            {
                var path = ToolBox.RoundedRect(0, 0, barfirstWidthPixel + barSecondWidthPixel, BarHeight, 20, 20, true, true, true, true);
                canvas.DrawPath(path, BarBackgroundColorSecond);
            }
            // When both neighbouring segments are present, the middle segment is a plain
            // rectangle, since both of its ends touch the other segments.
            if (progressPecentSecond > 0 && progressPecentSecond < 1 && progressPecentFirst > 0 && progressPecentThird > 0)
            {
                canvas.DrawRect(barfirstWidthPixel, 0, barfirstWidthPixel + barSecondWidthPixel, BarHeight, BarBackgroundColorSecond);
            }

            // With no first segment, the second segment starts at 0 and takes the leftmost flag
            // pattern.
            if (progressPecentSecond > 0 && progressPecentSecond < 1 && progressPecentFirst == 0)
            {
                var path = ToolBox.RoundedRect(0, 0, barfirstWidthPixel + barSecondWidthPixel, BarHeight, 20, 20, true, false, false, true);
                canvas.DrawPath(path, BarBackgroundColorSecond);
            }
            // With no third segment, the second segment takes the mirrored pattern
            // false,true,true,false; if both neighbours are zero, both paths are drawn over the
            // same span.
            if (progressPecentSecond > 0 && progressPecentSecond < 1 && progressPecentThird == 0)
            {
                var path = ToolBox.RoundedRect(barfirstWidthPixel, 0, barfirstWidthPixel + barSecondWidthPixel, BarHeight, 20, 20, false, true, true, false);
                canvas.DrawPath(path, BarBackgroundColorSecond);
            }

            if (progressPecentSecond > 0 && progressPecentSecond > 0.2)
            {
                // Midpoint of the second segment: in the example, 150 + 90 - 45 = 195.
                canvas.DrawText(textS, barfirstWidthPixel + barSecondWidthPixel - barSecondWidthPixel / 2, (float)((float)BarHeight / 1.5), paintSecond);
            }

            float barThirdWidthPixel = progressPecentThird > 1 ? Width : Width * progressPecentThird;
            //Custom Paint for text
            Paint paintThird = new Paint();
            paintThird.Color = Color.White;
            paintThird.TextSize = ToolBox.pxFromDp(this.Context, 16);
            paintThird.TextAlign = Paint.Align.Center;
            string textT = TextLabel3;
            RectF backgroundThirdBar = new RectF(barfirstWidthPixel + barSecondWidthPixel, 0, barfirstWidthPixel + barSecondWidthPixel + barThirdWidthPixel, BarHeight);
            // A partial third segment starts after the first two, at 240 in the example, and uses
            // the right-end pattern false,true,true,false.
            if (progressPecentThird > 0 && progressPecentThird < 1)
            {
                    var path = ToolBox.RoundedRect(barfirstWidthPixel + barSecondWidthPixel, 0, barfirstWidthPixel + barSecondWidthPixel + barThirdWidthPixel, BarHeight, 20, 20, false, true, true, false);
                    canvas.DrawPath(path, BarBackgroundColorThird);
            }
            // As with the first segment, a full third segment passes all four flags as true, but
            // its start is still offset by the widths of the first two.
            if (progressPecentThird > 0 && progressPecentThird >= 1)
            {
                var path = ToolBox.RoundedRect(barfirstWidthPixel + barSecondWidthPixel, 0, barfirstWidthPixel + barSecondWidthPixel + barThirdWidthPixel, BarHeight, 20, 20, true, true, true, true);
                canvas.DrawPath(path, BarBackgroundColorThird);
            }            

            if (progressPecentThird > 0 && progressPecentThird > 0.2)
            {
                canvas.DrawText(textT, barfirstWidthPixel + barSecondWidthPixel + barThirdWidthPixel - barThirdWidthPixel / 2, (float)((float)BarHeight / 1.5), paintThird);
            }
        }

    }
}

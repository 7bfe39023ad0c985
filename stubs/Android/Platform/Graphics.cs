// Stand-in for Android.Graphics and Android.Graphics.Drawables: nothing is drawn on a screen, but the state is
// kept (colours, paints, the texts drawn on a canvas, bitmaps holding their encoded bytes and pixel size).
using System;
using System.Collections.Generic;
using System.IO;

namespace Android.Graphics
{
    public partial struct Color
    {
        private readonly int argb;

        public Color(int argb) { this.argb = argb; }
        public Color(int r, int g, int b) : this(unchecked((int)0xFF000000) | (r & 255) << 16 | (g & 255) << 8 | (b & 255)) { }

        public static Color Black => new Color(0, 0, 0);
        public static Color Gray => new Color(0x88, 0x88, 0x88);
        public static Color White => new Color(255, 255, 255);
        public static Color Transparent => new Color(0);

        public static Color ParseColor(string colorString)
        {
            if (colorString == null || !colorString.StartsWith("#") || (colorString.Length != 7 && colorString.Length != 9))
                throw new ArgumentException("Unknown color");
            long value = Convert.ToInt64(colorString.Substring(1), 16);
            // Only #RRGGBB and #AARRGGBB are read; colour names that Android accepts, such as red,
            // throw here.
            return new Color(unchecked((int)(colorString.Length == 7 ? value | 0xFF000000 : value)));
        }

        public override string ToString() => "#" + argb.ToString("X8");
    }

    public partial class Paint : Java.Lang.Object
    {
        public enum Align { Left, Center, Right }

        public Color Color { get; set; }
        public float TextSize { get; set; }
        public Align TextAlign { get; set; }
    }

    /// <summary>Takes its contours; nothing is drawn here but text.</summary>
    public partial class Path : Java.Lang.Object
    {
        public enum Direction { Cw, Ccw }

        /// <summary>
        /// Adds no contour here, unlike Android.
        /// </summary>
        public void AddRoundRect(RectF rect, float[] radii, Direction dir)
        {
        }
    }

    public partial class RectF : Java.Lang.Object
    {
        public float Left, Top, Right, Bottom;

        public RectF(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
    }

    public partial class Rect : Java.Lang.Object
    {
        public int Left, Top, Right, Bottom;

        public bool Contains(int x, int y) => Left < Right && Top < Bottom && x >= Left && x < Right && y >= Top && y < Bottom;
    }

    /// <summary>Keeps the texts drawn, which the screen shows; shapes are not drawn.</summary>
    public partial class Canvas : Java.Lang.Object
    {
        /// <summary>
        /// Draws nothing here, like DrawRect below; only DrawText leaves a trace.
        /// </summary>
        public void DrawPath(Path path, Paint paint)
        {
        }

        public void DrawRect(float left, float top, float right, float bottom, Paint paint)
        {
        }

        internal List<string> Texts { get; } = new List<string>();

        public void DrawText(string text, float x, float y, Paint paint) => Texts.Add(text);
    }

    public partial class Matrix : Java.Lang.Object
    {
        public float Rotation { get; private set; }

        /// <summary>
        /// Keeps only the angle, summed modulo 360 (270 then 180 gives 90), not a full matrix as
        /// Android does.
        /// </summary>
        public bool PreRotate(float degrees)
        {
            Rotation = (Rotation + degrees) % 360;
            return true;
        }
    }

    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

    /// <summary>An image kept as its encoded bytes with the pixel size read from them.</summary>
    public partial class Bitmap : Java.Lang.Object
    {
        public enum CompressFormat { Jpeg, Png, Webp }

        internal byte[] Bytes;

        internal Bitmap(byte[] bytes, int width, int height) { Bytes = bytes; Width = width; Height = height; }

        public int Width { get; }
        public int Height { get; }

        /// <summary>
        /// Format and quality are ignored: the stored bytes are written back unchanged, where
        /// Android encodes anew.
        /// </summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            stream.Write(Bytes, 0, Bytes.Length);
            return true;
        }

        /// <summary>
        /// x, y and filter are ignored, and the bytes are neither cropped nor turned. Only the size
        /// follows, swapped for a quarter turn: 640 by 480 turned 90 degrees gives 480 by 640.
        /// </summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            bool turned = m != null && Math.Abs(m.Rotation) % 180 == 90;
            return new Bitmap(source.Bytes, turned ? height : width, turned ? width : height);
        }
    }

    public static partial class BitmapFactory
    {
        public static Bitmap DecodeStream(Stream stream)
        {
            var memory = new MemoryStream();
            stream.CopyTo(memory);
            var bytes = memory.ToArray();
            return DecodeByteArray(bytes, 0, bytes.Length);
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            var b = new byte[length];
            Array.Copy(data, offset, b, 0, length);
            int width = 0, height = 0;
            if (length > 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
            {
                width = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
                height = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
            }
            else if (length > 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                // Walk the JPEG segments to the first start-of-frame marker, which holds the size.
                for (int i = 2; i + 9 < length && b[i] == 0xFF;)
                {
                    int marker = b[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        height = b[i + 5] << 8 | b[i + 6];
                        width = b[i + 7] << 8 | b[i + 8];
                        break;
                    }
                    i += 2 + (b[i + 2] << 8 | b[i + 3]);
                }
            }
            else if (!(Starts(b, "GIF8") || Starts(b, "BM") || Starts(b, "RIFF") && length > 11 && System.Text.Encoding.ASCII.GetString(b, 8, 4) == "WEBP"))
                return null; // as Android: a format it cannot decode (TIFF, say) gives no bitmap
            return new Bitmap(b, width, height);
        }

        private static bool Starts(byte[] bytes, string magic)
        {
            for (int i = 0; i < magic.Length; i++)
                if (i >= bytes.Length || bytes[i] != magic[i])
                    return false;
            return true;
        }
    }
}

namespace Android.Graphics.Drawables
{
    public partial class Drawable : Java.Lang.Object
    {
    }

    public partial class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }

        public Color Color { get; }
    }

    /// <summary>A two-layer background (a &lt;transition&gt; drawable); the fade is not drawn.</summary>
    public partial class TransitionDrawable : Drawable
    {
        public void StartTransition(int durationMillis)
        {
        }
    }
}

// Stand-in for Android.Media.ExifInterface: reads the orientation tag from a JPEG's EXIF block.
using System.IO;

namespace Android.Media
{
    public enum Orientation { Undefined = 0, Normal = 1, FlipHorizontal = 2, Rotate180 = 3, FlipVertical = 4, Transpose = 5, Rotate90 = 6, Transverse = 7, Rotate270 = 8 }

    public partial class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";

        private readonly int? orientation;

        public ExifInterface(Stream stream)
        {
            var memory = new MemoryStream();
            stream.CopyTo(memory);
            orientation = ReadOrientation(memory.ToArray());
        }

        /// <summary>
        /// Only the orientation tag is read, so any other tag gives defaultValue here, unlike
        /// Android's ExifInterface, which reads every tag of the image.
        /// </summary>
        public int GetAttributeInt(string tag, int defaultValue) => tag == TagOrientation && orientation.HasValue ? orientation.Value : defaultValue;

        private static int? ReadOrientation(byte[] b)
        {
            if (b.Length < 4 || b[0] != 0xFF || b[1] != 0xD8)
                return null;
            for (int i = 2; i + 4 < b.Length && b[i] == 0xFF && b[i + 1] != 0xDA;)
            {
                int size = b[i + 2] << 8 | b[i + 3];
                // APP1 "Exif\0\0", then a TIFF header whose byte order governs IFD0.
                if (b[i + 1] == 0xE1 && i + 10 < b.Length && b[i + 4] == 'E' && b[i + 5] == 'x' && b[i + 6] == 'i' && b[i + 7] == 'f')
                {
                    int t = i + 10;
                    bool le = b[t] == 'I';
                    int U16(int p) => le ? b[p] | b[p + 1] << 8 : b[p] << 8 | b[p + 1];
                    int U32(int p) => le ? U16(p) | U16(p + 2) << 16 : U16(p) << 16 | U16(p + 2);
                    int ifd = t + U32(t + 4);
                    for (int n = 0, count = U16(ifd); n < count && ifd + 14 + n * 12 <= b.Length; n++)
                    {
                        int e = ifd + 2 + n * 12;
                        if (U16(e) == 0x0112)
                            return U16(e + 8);
                    }
                    return null;
                }
                i += 2 + size;
            }
            return null;
        }
    }
}

using System.IO;

namespace Peldevia.myleave.Droid.Helpers
{
    public static class FileHelper
    {
        /// <summary>
        /// Reads the stream from its current position to the end.
        /// </summary>
        public static byte[] GetByteArray(Stream stream)
        {
            using (var memoryStream = new MemoryStream())
            {
                stream.CopyTo(memoryStream);
                return memoryStream.ToArray();
            }
        }
    }
}

/*
 * Both overloads decode on the calling thread and return a task that is already complete. Both
 * then pass the decoded bitmap through Rotate with the given angle.
 */
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;

namespace Peldevia.myleave.Droid.Helpers
{
    /// <summary>
    /// Decodes an image from a stream or a content URI and turns it upright by the given rotation.
    /// </summary>
    public class ImageViewHelper
    {
        readonly Context context;

        public ImageViewHelper(Context context)
        {
            this.context = context;
        }

        public Task<Bitmap> GetBitmap(Stream stream, int rotation)
        {
            return Task.FromResult(Rotate(BitmapFactory.DecodeStream(stream), rotation));
        }

        public Task<Bitmap> GetBitmap(Android.Net.Uri uri, int rotation)
        {
            return Task.FromResult(Rotate(Android.Provider.MediaStore.Images.Media.GetBitmap(context.ContentResolver, uri), rotation));
        }

        static Bitmap Rotate(Bitmap bitmap, int rotation)
        {
            // A failed decode (null) or a zero angle returns the decoded bitmap as it is, with no
            // copy made.
            if (bitmap == null || rotation == 0)
                return bitmap;
            var matrix = new Matrix();
            matrix.PreRotate(rotation);
            // The angle is in degrees, and filtering smooths the resampled pixels; for example, 90
            // on a 400×300 bitmap gives a 300×400 copy.
            return Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true);
        }
    }
}

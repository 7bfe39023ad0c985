/*
 * Holds the image and caption views of one RecyclerView grid cell, looked up once when the holder
 * is created so binding a row needs no further view search.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using FFImageLoading.Cross;

namespace Peldevia.myleave.Droid.Adapters
{
    public class GridViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
    {
        public ImageView mPlace;
        public TextView mText;
        public GridViewHolder (Android.Views.View itemView)
        : base (itemView)
        {
            // The image is looked up as an MvxCachedImageView but kept through its ImageView base
            // type.
            mPlace = itemView.FindViewById<MvxCachedImageView>(Resource.Id.image);
            mText = itemView.FindViewById<TextView>(Resource.Id.description);

        }
    }
}

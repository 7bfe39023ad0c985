/*
 * Feeds a grid of file previews from filePreviewList, the IList<FilePreview> that the caller
 * passes in and that this adapter keeps by reference. GetView reuses or inflates an item_row view.
 * It shows a decoded bitmap for jpg, png, bmp and jpeg entries and a fixed drawable for tiff, doc,
 * pdf and any other extension. It then sets the file name as the caption and greys the background
 * of previews whose IsSelected is true. Selection state lives on each FilePreview, so callers
 * change IsSelected and then ask the grid to redraw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Extensions;

using Peldevia.myleave.Droid.Helpers;
using Peldevia.myleave.SharedLib.Models;

namespace Peldevia.myleave.Droid.Adapters
{
    public class GridViewAdapter : BaseAdapter
    {
        Context context;
        public IList<FilePreview> filePreviewList;
        public IList<bool> SelectedDoc;
        ImageView img;
        TextView title;
        ImageView.ScaleType mScaleType;
        public int selectedItem = -1; //It stores the Selected Item
        public GridViewAdapter(Context c, IList<FilePreview> FileList)
        {
            context = c;
            filePreviewList = FileList;
            SelectedDoc = new List<bool>();
        }

        /// <summary>
        /// Count reads the shared list on each call, so items added to or removed from it appear
        /// once the grid is told to refresh.
        /// </summary>
        public override int Count => filePreviewList.Count();


        public override long GetItemId(int position)
        {
            // Ids come from FilePreview.Id, not from the position.
            return filePreviewList[position].Id;
        }

     

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        

        public override View GetView(int position, View view, ViewGroup parent)
        {


            // A recycled view is reused as it is. The steps below rewrite its image, caption and
            // background so nothing from its previous row stays visible.
            if (view == null)
            {
                view = LayoutInflater.From(context).Inflate(Resource.Layout.item_row, parent, false);
                
            }
            //HighLight the selectedImage
            var row = filePreviewList[position];



            



            img = view.FindViewById<ImageView>(Resource.Id.image);
            title = view.FindViewById<TextView>(Resource.Id.description);
            var imageHelper = new ImageViewHelper(context);
            Bitmap bitmap = null;
            // Extensions are matched exactly, so "JPG" or ".jpg" falls through to the default
            // icon.
            switch (row.FileTypeExtension)
            {
                case "jpg":
                case "png":
                case "bmp":
                case "jpeg":
                     if (img != null)
                    {
                       bitmap=  BitmapFactory.DecodeByteArray(row.FileBinary, 0, row.FileBinary.Length);

                        img.SetImageBitmap(bitmap);
                    }
                    break;
                case "tiff":
                case "tif":
                    img.SetImageResource(Resource.Drawable.ic_tiff);
                    break;
                case "doc":
                    img.SetImageResource(Resource.Drawable.doc);
                    break;
                case "pdf":
                    img.SetImageResource(Resource.Drawable.pdf);
                    break;
                default:
                    img.SetImageResource(Resource.Drawable.ic_tiff);
                    break;
            }

            if(bitmap!=null)
                bitmap.Dispose();
            // Both branches set a background because a recycled view may still carry the grey of a
            // row that was selected before.
            if (row.IsSelected)
            {
                view.SetBackgroundColor(Android.Graphics.Color.ParseColor("#808080"));
            }
            else
                view.SetBackgroundColor(Color.Transparent);
            title.Text = row.FileName;
            return view;




        }

    }
}

/*
 * Serves fixed layouts to a view pager. A page is inflated when the pager asks for its position,
 * added to the container, and removed again when the pager discards it.
 */
using Android.Content;
using Android.Views;
using AndroidX.ViewPager.Widget;

namespace Peldevia.myleave.Droid.Adapters
{
    /// <summary>
    /// One page per layout, in the order given.
    /// </summary>
    public class ViewPagerAdapter : PagerAdapter
    {
        readonly Context context;
        readonly int[] layouts;

        public ViewPagerAdapter(Context context, int[] layouts)
        {
            this.context = context;
            this.layouts = layouts;
        }

        public override int Count => layouts.Length;

        /// <summary>
        /// InstantiateItem returns the page view itself as its key, so a view matches its key only
        /// when both are the same object.
        /// </summary>
        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => view == @object;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var view = LayoutInflater.From(context).Inflate(layouts[position], container, false);
            // Inflate is called without attaching, so the view is added here by hand and
            // DestroyItem later removes that same view.
            container.AddView(view);
            return view;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            container.RemoveView((View)@object);
        }
    }
}

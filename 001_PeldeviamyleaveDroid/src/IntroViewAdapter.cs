/*
 * Pages the intro slides from four fixed layouts and takes its page count from the item
 * collection.
 */
using System.Collections.ObjectModel;
using Android.Content;
using Peldevia.myleave.Droid.Adapters;
using Peldevia.myleave.SharedLib.ViewModels;

namespace Peldevia.myleave.Droid
{
    /// <summary>
    /// One intro slide per intro item.
    /// </summary>
    public class IntroViewAdapter : ViewPagerAdapter
    {
        readonly ObservableCollection<IntroViewModel> items;

        public IntroViewAdapter(Context context, ObservableCollection<IntroViewModel> items)
            : base(context, new[] { Resource.Layout.intro_slide1, Resource.Layout.intro_slide2, Resource.Layout.intro_slide3, Resource.Layout.intro_slide4 })
        {
            this.items = items;
        }

        /// <summary>
        /// The page count follows the items, while each page's layout still comes by position from
        /// the four-entry layout array.
        /// </summary>
        public override int Count => items.Count;
    }
}

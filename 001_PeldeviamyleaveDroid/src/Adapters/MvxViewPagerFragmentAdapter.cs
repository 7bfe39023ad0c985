/*
 * Feeds a view pager from a list of FragmentInfo entries. The pager first asks for Count. Then,
 * for each position, it asks for a fragment and a title, and the adapter builds a new MvvmCross
 * fragment by reflection from that entry and gives it the entry's view model.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using AndroidX.Fragment.App;
using MvvmCross.Droid.Support.V4;
using MvvmCross.ViewModels;

namespace Peldevia.myleave.Droid.Adapters
{
    /// <summary>
    /// One page per FragmentInfo, in list order: a new fragment of its type bound to its view model,
    /// titled with its Title.
    /// </summary>
    public class MvxViewPagerFragmentAdapter : FragmentPagerAdapter
    {
        public class FragmentInfo
        {
            public Type FragmentType { get; set; }
            public string Title { get; set; }
            public object ViewModel { get; set; }
        }

        readonly List<FragmentInfo> fragments;

        /// <summary>
        /// The list is kept by reference, not copied, so Count and GetItem read whatever the list
        /// holds at the time of the call.
        /// </summary>
        public MvxViewPagerFragmentAdapter(Context context, FragmentManager fragmentManager, List<FragmentInfo> fragments) : base(fragmentManager)
        {
            this.fragments = fragments;
        }

        public override int Count => fragments.Count;

        public override Fragment GetItem(int position)
        {
            // FragmentType needs a public parameterless constructor and must derive from
            // MvxFragment; otherwise the creation or the cast throws.
            var fragment = (MvxFragment)Activator.CreateInstance(fragments[position].FragmentType);
            // The stored object must implement IMvxViewModel, or this cast throws.
            fragment.ViewModel = (IMvxViewModel)fragments[position].ViewModel;
            return fragment;
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(fragments[position].Title);
        }
    }
}

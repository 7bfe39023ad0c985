/*
 * Supplies a two-page pager: page 0 holds a LeaveHistoryFragment and page 1 a
 * LeaveInboundFragment, with tab titles taken from Content in upper case.
 */
using System;

using Android.Content;
using Android.Views;
using Android.Widget;
using Peldevia.myleave.Droid.Fragments;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib;
using AndroidX.Fragment.App;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace Peldevia.myleave.Droid.Adapters
{
    public class LeavesTitleHeaderAdapter : FragmentPagerAdapter
    {

        static readonly string[] Content =
        {
                "Leave History", "Leave Inbound"
        };


        public LeavesTitleHeaderAdapter(FragmentManager p0) : base(p0)
        {

        }

        public override int Count
        {
            get
            {
                return Content.Length;
            }
        }



        /// <summary>
        /// FragmentPagerAdapter calls this only when the FragmentManager does not already hold the
        /// page's fragment, so each page's instance is created here once; any index other than 0 or
        /// 1 also yields a LeaveInboundFragment.
        /// </summary>
        public override Fragment GetItem(int index)
        {
            switch (index)
            {
                case 0:
                    return new Peldevia.myleave.Droid.Fragments.LeaveHistoryFragment();
                case 1:
                    return new Peldevia.myleave.Droid.Fragments.LeaveInboundFragment();

            }

            return new Peldevia.myleave.Droid.Fragments.LeaveInboundFragment();
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int p0)
        {
            // The index wraps modulo Content.Length, so a page index of 2 would read "LEAVE
            // HISTORY".
            return new Java.Lang.String(Content[p0 % Content.Length].ToUpper());
        }



    }
}

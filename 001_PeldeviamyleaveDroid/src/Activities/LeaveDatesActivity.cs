/*
 * Lists leave dates for LeaveDatesViewModel on the LeaveDates layout. It adds a white back arrow
 * to the toolbar and a landing menu, and Home closes the screen. SingleTop launch mode reuses an
 * instance already on top instead of stacking a copy.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.ViewModels;
using Peldevia.myleave.Droid.Adapters;
using Peldevia.myleave.SharedLib;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Models.LocData;
using Peldevia.myleave.SharedLib.ViewModels;

namespace Peldevia.myleave.Droid.Activities
{
    [Activity(Label = "Leave Dates", LaunchMode = LaunchMode.SingleTop, Icon = "@drawable/ic_launcher")]

    public class LeaveDatesActivity : BaseActivity<LeaveDatesViewModel>
    {

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            
            SetContentView(Resource.Layout.LeaveDates);
            setupToolBar();
        }


        protected override int LayoutResource
        {
            get { return Resource.Layout.LeaveDates; }
        }

        /// <summary>
        /// Runs after BaseActivity's own toolbar setup and swaps in the white back-arrow icon; it
        /// needs a toolbar view in the layout.
        /// </summary>
        private void setupToolBar()
        {
            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.baseline_arrow_back_white_24dp);
        }

        /// <summary>
        /// Adds the mylanding_menu items to the action bar before the base handling.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.mylanding_menu, menu);
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {

                // The toolbar's up button closes this screen, and all other items go to the base
                // handler.
                case Android.Resource.Id.Home:
                    Finish();
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

    }
}

    /*
     * Shows intermittent leave details for IntLeaveDetailsViewModel; apart from naming its layout,
     * all of its behaviour comes from BaseActivity.
     */
    using Android.App;
    using Android.Content;
    using Android.OS;  
    using Android.Widget;
    using MvvmCross.Droid.Support.V7.AppCompat;
    using Peldevia.myleave.SharedLib.ViewModels;
    using Xamarin.Essentials;
    using Browser = Xamarin.Essentials.Browser;
    

    namespace Peldevia.myleave.Droid.Activities
    {
        [Activity(
            Label = "IntLeaveDetailsActivity"
        )]


        public class IntLeaveDetailsActivity:BaseActivity<IntLeaveDetailsViewModel>
        {
            protected override void OnCreate(Bundle savedInstanceState)
            {
                base.OnCreate(savedInstanceState);
            }
            /// <summary>
            /// BaseActivity inflates this layout, and it is not one of the screens exempt from
            /// logout.
            /// </summary>
            protected override int LayoutResource => Resource.Layout.activity_int_leave_details;
        }
    }

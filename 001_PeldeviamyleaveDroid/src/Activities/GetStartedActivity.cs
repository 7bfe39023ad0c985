/*
 * Runs a four-slide introduction in a ViewPager, with a row of dot indicators below it. OnCreate
 * fills the layouts array before bindView, because both the adapter and TinyDotsIntroduction size
 * themselves from it. The Next and Skip buttons are bound to view-model commands. IsVisible, bound
 * to Isloading, shows or hides the loading overlay. PageChangeListener keeps the dots in step with
 * the current page and starts the button animations when the user enters or leaves the last slide,
 * using previous_pos to know the direction.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.ViewPager.Widget;

using Android.Widget;
using AndroidX.Core.View;
using Android.Graphics;
using Peldevia.myleave.Droid.Adapters;
using AndroidX.AppCompat.App;

namespace Peldevia.myleave.Droid.Activities
{
    public class GetStartedActivity : BaseActivity<SharedLib.ViewModels.GetStartedViewModel>
    {
        int[] layouts;
        LinearLayout LinearDotLayout;
        public ImageView[] dots;
        public int dotsCount;

        ViewPager view_pager;
        Button btnNext;
        Button btnSkip;
        private ViewPagerAdapter viewPagerAdapter;

        /// <summary>
        /// Holds the 1-based position of the last selected page, with 0 before any selection.
        /// PageChangeListener reads and updates it.
        /// </summary>
        public int previous_pos = 0;

        public bool IsVisible
        {
            get => IsLoadingVisible();
            set
            {
                if (value)
                    ShowLoading(string.Empty);
                else
                    HideLoading();
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;

            layouts = new[]{
                Resource.Layout.intro_slide1,
                Resource.Layout.intro_slide2,
                Resource.Layout.intro_slide3,
                Resource.Layout.intro_slide4
            };

            bindView();
            // The overlay is shown right away. The binding applied next then drives it from
            // Isloading.
            ShowLoading(string.Empty);

            this.CreateBinding(this).For("IsVisible").To<SharedLib.ViewModels.GetStartedViewModel>(vm => vm.Isloading).Apply();
        }

        private void bindView()
        {
            view_pager = FindViewById<ViewPager>(Resource.Id.pagerIntroduction);
            LinearDotLayout = FindViewById<LinearLayout>(Resource.Id.layoutDots);

            btnNext = FindViewById<Button>(Resource.Id.btnNext);
            btnSkip = FindViewById<Button>(Resource.Id.btnSkip);

            this.CreateBinding(btnNext).To<SharedLib.ViewModels.GetStartedViewModel>(vm => vm.NextCommand).Apply();
            this.CreateBinding(btnSkip).To<SharedLib.ViewModels.GetStartedViewModel>(vm => vm.SkipCommand).Apply();

            viewPagerAdapter = new ViewPagerAdapter(this, layouts);
            view_pager.Adapter = viewPagerAdapter;
            view_pager.AddOnPageChangeListener(new PageChangeListener(this));

            TinyDotsIntroduction();
        }

        //  bottom introduction dots
        private void TinyDotsIntroduction()
        {

            // There is one dot per slide. The first dot starts active because the pager opens on
            // page 0.
            dotsCount = layouts.Length;
            dots = new ImageView[dotsCount];

            #region
            for (int i = 0; i < dotsCount; i++)
            {
                dots[i] = new ImageView(this);
                dots[i].SetImageDrawable(GetDrawable(Resource.Drawable.shape_circle_passive));

                LinearLayout.LayoutParams @params = new LinearLayout.LayoutParams(
                    ViewGroup.LayoutParams.WrapContent,
                    ViewGroup.LayoutParams.WrapContent);
                // These margins are raw pixels, not dp.
                @params.SetMargins(8, 0, 8, 0);

                LinearDotLayout.AddView(dots[i], @params);
            }
            dots[0].SetImageDrawable(GetDrawable(Resource.Drawable.shape_circle_active));
            #endregion

        }

        //  first time lounch activity load  // welcome screen
        private bool IsFirstTimeLounch()
        {
            // Always returns false.
            return false;
        }

        protected override int LayoutResource => Resource.Layout.activity_get_started;

        //  animation of bottom navigation view
        float size_passive = 16;
        float size_active = 26;
        public void Hide_animation()
        {
            // Posted with no delay, using the passive dot size, when the user leaves the last
            // slide.
            new Handler().PostDelayed(new UpdateManager(Resource.Layout.animation_skip_to_next_btn_slide5, Resource.Animation.slide_down, this, LinearDotLayout, size_passive), 0);
        }

        public void Show_animation()
        {
            // Posted after 400 ms with the active dot size, when the user arrives on the last
            // slide.
            new Handler().PostDelayed(new UpdateManager(Resource.Layout.animation_next_to_skip_btn, Resource.Animation.slide_up, this, LinearDotLayout, size_active), 400);
        }

    }

    #region start of classes
    class PageChangeListener : Java.Lang.Object, ViewPager.IOnPageChangeListener
    {
        /// <summary>
        /// Bound at run time. The dotsCount, dots, previous_pos, Show_animation and Hide_animation
        /// members it uses are public on GetStartedActivity, and a missing member would throw only
        /// when it is accessed.
        /// </summary>
        dynamic activity;
        public PageChangeListener(dynamic activity)
        {
            this.activity = activity;
        }

        public void OnPageScrolled(int position, float positionOffset,
                                  int positionOffsetPixels) {

        }

        public void OnPageScrollStateChanged(int position) {

        }

        /// <summary>
        /// With four slides, moving from index 2 to index 3 gives current_pos 4 and previous_pos 3,
        /// which calls Show_animation. Going back from index 3 to index 2 gives current_pos 3 and
        /// previous_pos 4, which calls Hide_animation. Any other change only repaints the dots.
        /// </summary>
        public void OnPageSelected(int position) {

            for (int i = 0; i < activity.dotsCount; i++){
                activity.dots[i].SetImageDrawable(activity.GetDrawable(Resource.Drawable.shape_circle_passive));
            }
            activity.dots[position].SetImageDrawable(activity.GetDrawable(Resource.Drawable.shape_circle_active));
            int current_pos = position + 1;
            if (current_pos == activity. dotsCount && activity.previous_pos == activity.dotsCount-1){
                activity.Show_animation();
            }else
            if (current_pos == activity.dotsCount-1 && activity.previous_pos == activity.dotsCount){
                activity.Hide_animation();
            }

            activity.previous_pos = current_pos;
        }

    }
    #endregion
}

/*
 * Runs the app's intro walkthrough: pages from the view model's ItemsViews collection are shown in
 * a ViewPager, with one dot per page in an indicator strip under it. OnCreate binds the collection
 * first, then builds the adapter from it, attaches a page-change listener and builds the dots from
 * the adapter's count. The finish button sends the user home through the last page's view model.
 * Show_animation and Hide_animation fade that button in and out, using listener classes that set
 * its visibility at the right moment of each animation.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.ViewPager.Widget;
using Android.Views.Animations;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Droid.Support.V7.AppCompat;
using Peldevia.myleave.Droid.Helpers;
using Peldevia.myleave.SharedLib.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using MvvmCross.ViewModels;
using SharedLib;

namespace Peldevia.myleave.Droid.Activities
{
    [Activity(Label = "IntroActivity")]
    public class IntroActivity : BaseActivity<IntroListViewModel>
    {
        /// <summary>
        /// Number of indicator dots, taken from the adapter's page count when the indicator is
        /// built.
        /// </summary>
        public int dotsCount;
        LinearLayout pager_indicator;

        public ImageView[] dots;

        public Button btn_get_started;

        /// <summary>
        /// Starts at 0 to match the first dot, which is drawn as selected when the indicator is
        /// built.
        /// </summary>
        public int previous_pos = 0;

        IntroViewAdapter mAdapter;

        ObservableCollection<IntroViewModel> itemsViews;
        public ObservableCollection<IntroViewModel> ItemsViews
        {
            get
            {
                return itemsViews;
            }
            set
            {
                itemsViews = value;
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            btn_get_started = FindViewById<Button>(Resource.Id.intro_btn_finish);
            pager_indicator = FindViewById<LinearLayout>(Resource.Id.viewPagerCountDots);
            ItemsViews = new ObservableCollection<IntroViewModel>();

            #region binding
            // Applied before the adapter is created, so the adapter gets whatever collection
            // ItemsViews holds once the binding has run, not only the empty placeholder set just
            // above.
            var set = this.CreateBinding(this).For(v => v.ItemsViews).To<IntroListViewModel>(vm => vm.ItemsViews);
            set.Apply();
            #endregion 

            var viewpager = FindViewById<ViewPager>(Resource.Id.intro_viewPager);
            mAdapter = new IntroViewAdapter(this, ItemsViews);
            viewpager.Adapter = mAdapter;

            // SetUiPageViewController reads mAdapter.Count, so it must run after the adapter is
            // assigned.
            viewpager.AddOnPageChangeListener(new PageChangeListener(this));

            SetUiPageViewController();

            // Uses the last page's view model to navigate, so the collection must hold at least
            // one item when the button is tapped.
            btn_get_started.Click += (sender, e) => itemsViews.Last().GoToHome();

        }


        /// <summary>
        /// Builds one unselected dot per adapter page and adds each to the indicator layout with
        /// its own layout params, then marks the first dot as selected.
        /// </summary>
        private void SetUiPageViewController()
        {
            dotsCount = mAdapter.Count;
            dots = new ImageView[dotsCount];
            for (var i = 0; i < dotsCount; i++)
            {
                dots[i] = new ImageView(this);
                dots[i].SetImageDrawable(GetDrawable(Resource.Drawable.nonselecteditem_dot));

                LinearLayout.LayoutParams param = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                // Margins are in pixels: 6 on the left and right, so neighbouring dots end up 12
                // pixels apart.
                param.SetMargins(6, 0, 6, 0);
                pager_indicator.AddView(dots[i], param);
            }
            // Assumes the adapter reports at least one page, since dots[0] must exist.
            dots[0].SetImageDrawable(GetDrawable(Resource.Drawable.selecteditem_dot));
        }

        public void Show_animation()
        {
            var animation = AnimationUtils.LoadAnimation(this, Resource.Animation.btnstart);
            btn_get_started.StartAnimation(animation);
            // The listener only sets visibility and clears the animation, so the button appears
            // when the fade-in starts.
            animation.SetAnimationListener(new Show_Animation_Listener(btn_get_started));
        }

        public void Hide_animation()
        {
            var animation = AnimationUtils.LoadAnimation(this, Resource.Animation.btnhide);
            btn_get_started.StartAnimation(animation);
            // The button stays visible while the hide animation plays and becomes Gone only when
            // it ends.
            animation.SetAnimationListener(new Hide_Animation_Listener(btn_get_started));
        }
        protected override int LayoutResource => Resource.Layout.intro;
    }



    /// <summary>
    /// Makes the button Visible as the show animation starts and clears the animation when it ends.
    /// </summary>
    class Show_Animation_Listener : Java.Lang.Object, Animation.IAnimationListener
    {
        private Button btn;
        public Show_Animation_Listener(Button btn)
        {
            this.btn = btn;
        }

        public void OnAnimationEnd(Animation animation)
        {
            btn.ClearAnimation();
        }

        public void OnAnimationRepeat(Animation animation)
        {
        }

        public void OnAnimationStart(Animation animation)
        {
            btn.Visibility = Android.Views.ViewStates.Visible;
        }
    }

    /// <summary>
    /// Sets the button to Gone only after the hide animation ends, so the animation stays on screen
    /// until it finishes.
    /// </summary>
    class Hide_Animation_Listener : Java.Lang.Object, Animation.IAnimationListener
    {
        private Button btn;
        public Hide_Animation_Listener(Button btn)
        {
            this.btn = btn;
        }

        public void OnAnimationEnd(Animation animation)
        {
            btn.ClearAnimation();
            btn.Visibility = Android.Views.ViewStates.Gone;
        }

        public void OnAnimationRepeat(Animation animation)
        {
        }

        public void OnAnimationStart(Animation animation)
        { }
    }
}

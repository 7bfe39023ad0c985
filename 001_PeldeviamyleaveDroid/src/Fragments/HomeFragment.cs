/*
 * Hosts the home screen inside the root view's frame. It shows a two-page tabbed pager of absence
 * history and items awaiting review, plus a floating action menu whose buttons send the view model
 * to the add-new or extend flows. OnCreateView inflates the layout and prunes the menu using the
 * session's user type and the dynamic settings strings. It then gives the pager an adapter built
 * from the home view model's two child view models and links the tab strip to the pager. OnResume
 * attaches the click and page handlers and OnPause removes them, so they fire only while the
 * fragment is in the foreground.
 */
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Peldevia.myleave.Droid.Adapters;
using Peldevia.myleave.SharedLib.ViewModels;
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using System.Collections.Generic;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Helpers;

namespace Peldevia.myleave.Droid.Fragments
{
    [MvxFragmentPresentation(typeof(RootViewModel),
    Resource.Id.frame_container, IsCacheableFragment = false, AddToBackStack = false)]
    [Register("peldevia.myleave.droid.fragments.HomeFragment")]
    public class HomeFragment : MvvmCross.Droid.Support.V4.MvxFragment<BlankViewModel>
    {
        AndroidX.ViewPager.Widget.ViewPager viewPager;
        AndroidX.Fragment.App.FragmentPagerAdapter adapter;
        Clans.Fab.FloatingActionButton fabAddNewLeave;
        Clans.Fab.FloatingActionButton fabExtendLeave;
        Button FakeButton;
        /// <summary>
        /// Caches base.ViewModel on first read; later reads return the cached instance.
        /// </summary>
        public new BlankViewModel ViewModel => blankVM ?? (blankVM = base.ViewModel);
        BlankViewModel blankVM;
        Clans.Fab.FloatingActionMenu menuRed;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            this.HasOptionsMenu = true;

            var view = this.BindingInflate(Resource.Layout.home_fragment, null);
            menuRed = view.FindViewById<Clans.Fab.FloatingActionMenu>(Resource.Id.menu_red);

            fabAddNewLeave = view.FindViewById<Clans.Fab.FloatingActionButton>(Resource.Id.fab1);
            fabExtendLeave = view.FindViewById<Clans.Fab.FloatingActionButton>(Resource.Id.fab2);
            FakeButton = view.FindViewById<Button>(Resource.Id.btnfake);
           

            // These look up the same ids as fabAddNewLeave and fabExtendLeave, so removal acts on
            // the very buttons whose clicks are wired in OnResume.
            Clans.Fab.FloatingActionButton addNewButton = view.FindViewById<Clans.Fab.FloatingActionButton>(Resource.Id.fab1);

            Clans.Fab.FloatingActionButton extendButton = view.FindViewById<Clans.Fab.FloatingActionButton>(Resource.Id.fab2);

            // The three cases apply identical rules, and a user type matching none of them removes
            // no buttons, though the check below can still hide the whole menu. Comparisons are
            // exact and case-sensitive: extend stays only for "BOTH", and add-new is removed only
            // for exactly "false".
            switch (SharedLib.Settings.oSession.Session.UserTypeId)
            {
                case (int)UserType.Administartor:
                    if (SharedLib.Settings.dynamicSettings.EXTEND_ENABLED != "BOTH")
                    {
                        menuRed.RemoveMenuButton(extendButton);
                    }
                    if (SharedLib.Settings.dynamicSettings.ADDNEW_ENABLED == "false")
                    {
                        menuRed.RemoveMenuButton(addNewButton);
                    }
                    break;

                case (int)UserType.Approver:
                    if (SharedLib.Settings.dynamicSettings.EXTEND_ENABLED != "BOTH")
                    {
                        menuRed.RemoveMenuButton(extendButton);
                    }
                    if (SharedLib.Settings.dynamicSettings.ADDNEW_ENABLED == "false")
                    {
                        menuRed.RemoveMenuButton(addNewButton);
                    }

                    break;

                case (int)UserType.Staff:
                    if (SharedLib.Settings.dynamicSettings.EXTEND_ENABLED != "BOTH")
                    {
                        menuRed.RemoveMenuButton(extendButton);
                    }
                    if (SharedLib.Settings.dynamicSettings.ADDNEW_ENABLED == "false")
                    {
                        menuRed.RemoveMenuButton(addNewButton);
                    }
                    break;
            }
            // Hides the menu once neither button is left; e.g. EXTEND_ENABLED "NO" with
            // ADDNEW_ENABLED "false" removes both buttons, so menuRed becomes Gone.
            if (SharedLib.Settings.dynamicSettings.EXTEND_ENABLED != "BOTH" && SharedLib.Settings.dynamicSettings.ADDNEW_ENABLED == "false")
                menuRed.Visibility = ViewStates.Gone;

            viewPager = view.FindViewById<AndroidX.ViewPager.Widget.ViewPager>(Resource.Id.view_pager);
            if (viewPager != null)
            {
                // With two pages, a limit of 2 keeps both page fragments alive, so switching tabs
                // does not recreate them.
                viewPager.OffscreenPageLimit = 2;
                viewPager.Visibility = ViewStates.Visible;
                // List order sets tab order: index 0 is the history page and index 1 the review
                // page. Each page takes its view model from the home view model rather than
                // creating its own.
                List<MvxViewPagerFragmentAdapter.FragmentInfo> all = new List<MvxViewPagerFragmentAdapter.FragmentInfo>()
                {
                    new MvxViewPagerFragmentAdapter.FragmentInfo
                    {
                        FragmentType = typeof(LeaveHistoryFragment),
                        Title = "Absence History",
                        ViewModel = ViewModel.LeaveHistoryVM,
                    },
                    new MvxViewPagerFragmentAdapter.FragmentInfo
                    {
                        FragmentType = typeof(LeaveInboundFragment),
                        Title = "Awaiting Review",
                        ViewModel = ViewModel.LeaveInboundVM,
                    },
                };
                

                // The child fragment manager makes the pages owned by this fragment, so they go
                // away with it.
                viewPager.Adapter = new MvxViewPagerFragmentAdapter(
                    this.Activity, this.ChildFragmentManager, all);

                viewPager.CurrentItem = 0;
            }

            this.Activity.Title = base.ViewModel.PageTitle;

            TabLayout tabLayout = view.FindViewById<TabLayout>(Resource.Id.sliding_tabs);
            // Tab labels come from the adapter's page titles, so this must follow setting the
            // adapter.
            tabLayout.SetupWithViewPager(viewPager);

            return view;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
        }

        public override void OnResume()
        {
            base.OnResume();
            // Each handler added here is removed in OnPause.
            viewPager.PageSelected += ViewPager_PageSelected;
            fabAddNewLeave.Click += fabAddNewLeave_Click;
            fabExtendLeave.Click += fabExtendLeave_Click;
        }

        public override void OnPause()
        {
            base.OnPause();
            viewPager.PageSelected -= ViewPager_PageSelected;
            fabAddNewLeave.Click -= fabAddNewLeave_Click;
            fabExtendLeave.Click -= fabExtendLeave_Click;
        }

        /// <summary>
        /// The integer passed to DoContextMenuRedirect picks the flow: 1 here for extend, 0 below
        /// for add-new.
        /// </summary>
        private void fabExtendLeave_Click(object sender, EventArgs e)
        {
            this.ViewModel.DoContextMenuRedirect(1);
        }

        private void fabAddNewLeave_Click(object sender, EventArgs e)
        {
            this.ViewModel.DoContextMenuRedirect(0);
        }

    /// <summary>
    /// Closes an expanded menu when the user switches tabs, so it doesn't stay open over the new
    /// page.
    /// </summary>
    private void ViewPager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
    {
            if(menuRed.IsOpened) menuRed.Close(false);
    }
    }
}

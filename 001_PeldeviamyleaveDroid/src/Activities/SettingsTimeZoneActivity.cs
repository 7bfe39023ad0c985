/*
 * Lets the user pick a time zone from a spinner filled from the view model's name-to-number
 * dictionary. Assigning the dictionary through its binding rebuilds the spinner items and a
 * parallel array of names. The first current-zone value selects the matching entry. Each spinner
 * choice is copied into a text field whose binding passes it to the view model. The dropdown
 * binding must be applied before the current-zone binding, because the selection lookup reads the
 * array the dropdown setter builds.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.CardView.Widget;
using FFImageLoading;
using Java.Util;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.ViewModels;
using Xamarin.Essentials;

namespace Peldevia.myleave.Droid.Activities
{
    [Activity(Label = "Settings TimeZone", LaunchMode = LaunchMode.SingleTop, Icon = "@drawable/ic_launcher")]

    public class SettingsTimeZoneActivity : BaseActivity<SettingsTimeZoneViewModel>
    {
        CardView FrameSettingsTimeZone;
        MvxSpinner TimeZoneDropdown;
        TextView lblTimeZoneHelper;
        EditText txtPickerTimeZone;
        string[] TimeZoneDrpDwnData;
        int RequestMainView_Width;
        int RequestMainView_Height;
        
        /// <summary>
        /// Makes only the first CurrentTimeZone assignment move the spinner, so later updates of
        /// that value never reset the user's choice.
        /// </summary>
        bool IsCurrentTimeSet = false;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            FrameSettingsTimeZone = FindViewById<CardView>(Resource.Id.FrameSettingsTimeZone);

            TimeZoneDropdown = FindViewById<MvxSpinner>(Resource.Id.TimeZoneDropdown);
            txtPickerTimeZone = FindViewById<EditText>(Resource.Id.txtPickerTimeZone);
            lblTimeZoneHelper = FindViewById<TextView>(Resource.Id.lblTimeZoneHelper);

            var displaymetrics = this.Resources.DisplayMetrics;
            RequestMainView_Width = displaymetrics.WidthPixels;
            RequestMainView_Height = displaymetrics.HeightPixels;

            lblTimeZoneHelper.Text = "Toggle the main section and enable and change your notification preferences";
            TimeZoneDropdown.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>((sender,e)=>
            {
                // Negative positions, as when nothing is selected, are skipped so the array is
                // never indexed with them.
                if (e.Position > -1)
                {
                    txtPickerTimeZone.Text = TimeZoneDrpDwnData[e.Position];
                }
            });

            setupToolBar();

            // Must stay above the CurrentTimeZone binding, since LoadOriginal searches the array
            // this setter fills.
            this.CreateBinding(this).For(v => v.TimeZoneDrpDwn).To<SettingsTimeZoneViewModel>(vm => vm.TimeZone).Apply();
            this.CreateBinding(this).For(v => v.CurrentTimeZone).To<SettingsTimeZoneViewModel>(vm => vm.TxtCurrentTimeZone).Apply();
            // The spinner choice copied into this field reaches TxtPickerTimeZone through this
            // binding.
            this.CreateBinding(txtPickerTimeZone).To<SettingsTimeZoneViewModel>(vm => vm.TxtPickerTimeZone).Apply();
            this.CreateBinding(this).For(v => v.Loading).To<SettingsTimeZoneViewModel>((vm) => vm.Isloading).Apply();
            this.CreateBinding(this).For(v => v.LoadingMessage).To<SettingsTimeZoneViewModel>((vm) => vm.LoadingMessage).Apply();


        }

        Dictionary<string, int> timeZoneDrpDwn;
        /// <summary>
        /// Every assignment rebuilds the spinner from the new dictionary.
        /// </summary>
        public Dictionary<string,int> TimeZoneDrpDwn {
            get { return timeZoneDrpDwn; }
            set {
                timeZoneDrpDwn = value;
                SetTimeZoneDrpDwn();
            }
        }
        string currentTimeZone;
        
        public string CurrentTimeZone
        {
            get { return currentTimeZone; }
            set {
                if (!IsCurrentTimeSet)
                {
                    IsCurrentTimeSet = true;
                    LoadOriginal(value);
                }
                currentTimeZone = value;
            }
        }
        protected override int LayoutResource => Resource.Layout.ActivitySettingsTimeZone;

        void SetTimeZoneDrpDwn()
        {
            List<string> TimeZoneDrpDwnDrop= new List<string>();
            // A null or empty dictionary leaves the previous items and array as they were.
            if (timeZoneDrpDwn != null && timeZoneDrpDwn.Keys.Count > 0)
            {
                TimeZoneDrpDwnData = new string[timeZoneDrpDwn.Keys.Count];
                int i = 0;
                // Items and array are filled in one pass, so spinner position i and array index i
                // hold the same key. For example, {"A":1,"B":2} gives items and array ["A","B"].
                // The int values are not used.
                foreach (KeyValuePair<string, int> keyValuePair in timeZoneDrpDwn)
                {
                    TimeZoneDrpDwnDrop.Add(keyValuePair.Key);
                    TimeZoneDrpDwnData[i] = keyValuePair.Key;
                    
                    i++;
                }
                TimeZoneDropdown.ItemsSource = TimeZoneDrpDwnDrop;
            }

        }



        /// <summary>
        /// Returns without changing the selection for a null or empty name. Otherwise it selects
        /// the name's index, or 0 when it is absent. For example, with ["A","B","C"], "B" selects 1
        /// and "Z" selects 0.
        /// </summary>
        void LoadOriginal(string CurrentTimeZone)
        {
            if (!string.IsNullOrEmpty(CurrentTimeZone))
            {
                int position = 0;
                for (int i = 0; i < TimeZoneDrpDwnData.Length; i++)
                {
                    if (TimeZoneDrpDwnData[i] == CurrentTimeZone)
                    {
                        position = i;
                        break;
                    }
                }
                TimeZoneDropdown.SetSelection(position);
            }
        }

        void setupToolBar()
        {
            // Shows the toolbar's up arrow, which OnOptionsItemSelected handles as Home.
            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.back_white_bg);
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    // The up arrow closes this screen rather than going to a fixed parent
                    // activity.
                    Finish();
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}

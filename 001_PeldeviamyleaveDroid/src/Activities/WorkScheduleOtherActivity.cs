/*
 * Shows a two-week work schedule form with one text box per weekday per week, and wires each box
 * to a matching view-model property through MvvmCross bindings. The save button and the toolbar's
 * back arrow both end up running the view model's CloseCommand. Views are looked up and bound once
 * in OnCreate; the back arrow reaches the command only by clicking the stored save button.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using Peldevia.myleave.SharedLib.ViewModels;
using System;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace Peldevia.myleave.Droid.Activities
{
    [Activity(Label = "Work Schedule Other ", Icon = "@drawable/ic_launcher")]
    public class WorkScheduleOtherActivity : BaseActivity<WorkScheduleOtherViewModel<ViewModelSimpleParameter>>
    {
        Toolbar toolbar;
        /// <summary>
        /// Kept as a field rather than a local because OnOptionsItemSelected clicks it after
        /// OnCreate has finished.
        /// </summary>
        Button SaveSchedulelBtn;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The base setup runs before any view lookup or binding in this method.
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.workscheduleother);
            toolbar = FindViewById<Toolbar>(Resource.Id.toolbarlanding);
            // Must come before the SupportActionBar calls below, which act on the toolbar
            // installed here.
            SetSupportActionBar(toolbar);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.icons8_less_than_15);

            // Each week/day pair follows the same id pattern, w1 or w2 plus the day plus Txt; the
            // fourteen boxes map one-to-one onto the fourteen view-model properties bound below.
            var week1SunTxt = FindViewById<EditText>(Resource.Id.w1sunTxt);
            var week2SunTxt = FindViewById<EditText>(Resource.Id.w2sunTxt);

            var week1MonTxt = FindViewById<EditText>(Resource.Id.w1monTxt);
            var week2MonTxt = FindViewById<EditText>(Resource.Id.w2monTxt);

            var week1TueTxt = FindViewById<EditText>(Resource.Id.w1tueTxt);
            var week2TueTxt = FindViewById<EditText>(Resource.Id.w2tueTxt);

            var week1WedTxt = FindViewById<EditText>(Resource.Id.w1wedTxt);
            var week2WedTxt = FindViewById<EditText>(Resource.Id.w2wedTxt);

            var week1ThuTxt = FindViewById<EditText>(Resource.Id.w1thuTxt);
            var week2ThuTxt = FindViewById<EditText>(Resource.Id.w2thuTxt);

            var week1FriTxt = FindViewById<EditText>(Resource.Id.w1friTxt);
            var week2FriTxt = FindViewById<EditText>(Resource.Id.w2friTxt);

            var week1SatTxt = FindViewById<EditText>(Resource.Id.w1satTxt);
            var week2SatTxt = FindViewById<EditText>(Resource.Id.w2satTxt);

            SaveSchedulelBtn = FindViewById<Button>(Resource.Id.saveschedulebtn);


            // Typing the set to both the activity and the view model lets each lambda below name a
            // view-model property checked at compile time.
            var set = this.CreateBindingSet<WorkScheduleOtherActivity, WorkScheduleOtherViewModel<ViewModelSimpleParameter>>();

            // With no target property named, MvvmCross binds the EditText's default target, its
            // text.
            set.Bind(week1SunTxt).To(vm => vm.Week_Sunday_W1_TxtBox);
            set.Bind(week2SunTxt).To(vm => vm.Week_Sunday_W2_TxtBox);

            set.Bind(week1MonTxt).To(vm => vm.Week_Monday_W1_TxtBox);
            set.Bind(week2MonTxt).To(vm => vm.Week_Monday_W2_TxtBox);

            set.Bind(week1TueTxt).To(vm => vm.Week_Tuesday_W1_TxtBox);
            set.Bind(week2TueTxt).To(vm => vm.Week_Tuesday_W2_TxtBox);

            set.Bind(week1WedTxt).To(vm => vm.Week_Wednesday_W1_TxtBox);
            set.Bind(week2WedTxt).To(vm => vm.Week_Wednesday_W2_TxtBox);

            set.Bind(week1ThuTxt).To(vm => vm.Week_Thursday_W1_TxtBox);
            set.Bind(week2ThuTxt).To(vm => vm.Week_Thursday_W2_TxtBox);

            set.Bind(week1FriTxt).To(vm => vm.Week_Friday_W1_TxtBox);
            set.Bind(week2FriTxt).To(vm => vm.Week_Friday_W2_TxtBox);

            set.Bind(week1SatTxt).To(vm => vm.Week_Saturday_W1_TxtBox);
            set.Bind(week2SatTxt).To(vm => vm.Week_Saturday_W2_TxtBox);


            // A Button's default binding target is its click, so tapping it executes CloseCommand
            // directly.
            set.Bind(SaveSchedulelBtn).To(vm => vm.CloseCommand);

            // None of the bindings declared on the set take effect until Apply is called, so this
            // must stay last.
            set.Apply();
        }

        protected override int LayoutResource
        {
            get
            {
                // Supplies a layout id to the base class, separate from the one passed to
                // SetContentView above.
                return Resource.Layout.viewleaveapplications;
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {

            // The home/up item is handled by clicking the save button, so the back arrow runs the
            // same bound CloseCommand as saving. Returning true stops the base class from handling
            // the item as well.
            if (item.ItemId.Equals(Android.Resource.Id.Home))
            {
                SaveSchedulelBtn.Clickable = true;
                // The synthetic click goes through the same binding as a real tap, so the bound
                // CloseCommand runs.
                SaveSchedulelBtn.PerformClick();
                return true;
            }
            else
            {
                return base.OnOptionsItemSelected(item);
            }
        }
    }
}

/*
 * Shows a test layout with one button whose taps run the view model's OpenDialogCommand through a
 * binding.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.ViewModels;
using MvvmCross.Base;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android;
using MvvmCross.Droid.Support.V4;
using Peldevia.myleave.SharedLib.ViewModels;

namespace Peldevia.myleave.Droid.Activities
{
    [Activity(Label = "TestLayoutActivity")]
    public class TestLayoutActivity : BaseActivity<TestLayoutViewModel>
    {
        private Button btnTestDialog;
        protected override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            // Sets the same layout that LayoutResource returns. The FindViewById call after it
            // relies on this content view to find btnTestDialog.
            SetContentView(Resource.Layout.test_dialog_layout);

            btnTestDialog = FindViewById<Button>(Resource.Id.btnTestDialog);

            this.CreateBinding(this.btnTestDialog).To<TestLayoutViewModel>(vm => vm.OpenDialogCommand).Apply();
        }

        protected override int LayoutResource => Resource.Layout.test_dialog_layout;
    }
}

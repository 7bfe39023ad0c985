/*
 * Displays leave balances as a vertical list, with a title line and a three-part stacked bar for
 * each account. OnCreate looks up the frameAccountBalanceLinear container first and then binds the
 * AllAccounts property to the view model. Each time the binding assigns a collection, the setter
 * calls RefreshAccountBalance. That method builds a new vertical LinearLayout holding one label
 * and one StackBarView per account, and appends it to the container. The toolbar's home button
 * closes the screen.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Android.Graphics.Drawables;
using Android.Content;
using Android.Util;
using Android.Views;
using System.Collections.ObjectModel;
using Android.Text;
using Android.Graphics;
using AndroidX.CardView.Widget;
using Peldevia.myleave.Droid.Helpers;
using Peldevia.myleave.SharedLib.ViewModels;
using Peldevia.myleave.SharedLib.Models;

namespace Peldevia.myleave.Droid.Activities
{
    [Activity(Label = "Account Balance",
        LaunchMode = Android.Content.PM.LaunchMode.SingleTop,
        Icon = "@drawable/ic_launcher")]
    public class AccountBalanceActivity : BaseActivity<AccountBalanceViewModel>
    {
        /// <summary>
        /// Reassigned for every account in RefreshAccountBalance, so after a refresh it refers only
        /// to the bar of the last account.
        /// </summary>
        StackBarView progressbar1 = null;
        private CardView FrameAccountBalance = null;
        private LinearLayout FrameAccountBalanceLinear = null;
        private ObservableCollection<AccountInfoData> allAccounts;
        private TextView lblNoAccountBalance;

        public ObservableCollection<AccountInfoData> AllAccounts
        {
            get => allAccounts;
            // The container field must already be set when the binding first fires, which is why
            // OnCreate assigns FrameAccountBalanceLinear before applying the binding. A null
            // collection would throw in the foreach of RefreshAccountBalance.
            set
            {
                allAccounts = value;
                this.RefreshAccountBalance(this.FrameAccountBalanceLinear, value);
            }
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.setupToolBar();

            View view = new View(this.BaseContext);

            this.FrameAccountBalanceLinear = FindViewById<LinearLayout>(Resource.Id.frameAccountBalanceLinear);
            LinearLayout frameAccountBalanceLinear = FindViewById<LinearLayout>(Resource.Id.frameAccountBalanceLinear);

            // Applied last so that the setter's call to RefreshAccountBalance finds the container
            // already looked up.
            this.CreateBinding(this).For("AllAccounts").To<AccountBalanceViewModel>(vm => vm.AllAccounts).Apply();
        }

        private void setupToolBar()
        {
            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Mipmap.mw_menu_22);
        }

        /// <summary>
        /// This layout must contain the toolbar and frameAccountBalanceLinear ids that are looked
        /// up in OnCreate.
        /// </summary>
        protected override int LayoutResource => Resource.Layout.manage_leave_account_balance;

        /// <summary>
        /// Appends one new block per call and does not remove the container's existing children. An
        /// empty collection adds an empty vertical layout.
        /// </summary>
        private void RefreshAccountBalance(LinearLayout ContentAccountView, ObservableCollection<AccountInfoData> AccountBalance)
        {
            LinearLayout llABS = new LinearLayout(this);
            llABS.Orientation = Orientation.Vertical;
            foreach (AccountInfoData aib in AccountBalance)
            {
                TextView tvBalanceDate = new Android.Widget.TextView(this);
                tvBalanceDate.SetTextColor(Android.Graphics.Color.Gray);
                tvBalanceDate.Text = aib.m_COMP_AB_COL_BENEFITNAME + " - (" + aib.m_COMP_AB_COL_TIMEPERIODTEXT + ")";
                tvBalanceDate.TextAlignment = TextAlignment.Gravity;
                tvBalanceDate.SetPadding(5, 10, 0, 0);
                tvBalanceDate.SetHeight((int)ToolBox.pxFromDp(BaseContext, 30F));


                // The bar's slot is 35dp high with 5 raw-pixel margins, leaving room around the
                // 30dp bar height set below.
                LinearLayout.LayoutParams layoutParamsProgress = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent)
                {
                    Height = (int)ToolBox.pxFromDp(BaseContext, 35F),
                    TopMargin = 5,
                    BottomMargin = 5
                };

                LinearLayout.LayoutParams layoutParamsDate = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent)
                {
                    Height = (int)ToolBox.pxFromDp(BaseContext, 30F),
                    TopMargin = 0,
                    BottomMargin = 5
                };

                progressbar1 = new StackBarView(this.BaseContext);
                Drawable draw = GetDrawable(Resource.Drawable.shape_balance_progress);
                progressbar1.BarHeight = (int)ToolBox.pxFromDp(this.BaseContext, 30F);
                // Each segment is a fraction of the maximum. With used 4, pending 2 and max 10,
                // the fractions are 0.4, 0.2 and a remainder of 4/10 = 0.4. A maximum of zero
                // gives Infinity or NaN from the double division.
                float usedTime = (float)(aib.m_COMP_AB_COL_USEDTIME / aib.m_COMP_AB_COL_MAXTIME);
                progressbar1.progressPecentFirst = usedTime;
                // The "##.00" format makes the integer digits optional, so 0.5 shows as ".50"
                // while 4 shows as "4.00".
                progressbar1.TextLabel1 = Math.Round(aib.m_COMP_AB_COL_USEDTIME, 2).ToString("##.00") + " " + aib.m_COMP_AB_COL_USEDTIMEUNIT;
                float pendTime = (float)(aib.m_COMP_AB_COL_PENDTIME / aib.m_COMP_AB_COL_MAXTIME);
                progressbar1.progressPecentSecond = pendTime;
                progressbar1.TextLabel2 = Math.Round(aib.m_COMP_AB_COL_PENDTIME, 2).ToString("##.00") + " " + aib.m_COMP_AB_COL_AVAILTIMEUNIT;
                double balTime = aib.m_COMP_AB_COL_MAXTIME - (aib.m_COMP_AB_COL_PENDTIME + aib.m_COMP_AB_COL_USEDTIME);
                float restTime = (float)(balTime / aib.m_COMP_AB_COL_MAXTIME);
                progressbar1.progressPecentThird = restTime;
                progressbar1.TextLabel3 = Math.Round(balTime, 2).ToString("##.00") + " " + aib.m_COMP_AB_COL_AVAILTIMEUNIT;


                llABS.AddView(tvBalanceDate, layoutParamsDate);
                llABS.AddView(progressbar1, layoutParamsProgress);
            }
            ContentAccountView.AddView(llABS);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // This is the up/home button enabled in setupToolBar. Finishing returns to the
                // previous activity in the back stack.
                case Android.Resource.Id.Home:
                    this.Finish();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }
    }
}

/*
 * Device tests of Home's history and awaiting-review tabs, the inbox, the balance bars and the
 * employee information screen, each starting from a seeded server store. A shared helper starts
 * the device with optional edits to employee 5001 and to the store, signs in, and skips the
 * first-run intro when it appears. Assertions compare lines of the device's text rendering of the
 * screen, and dates in that text are computed relative to today so the seeded data stays current.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Android.Webkit;
using Stubs.Server;
using Xunit;

namespace Peldevia.myleave.Tests
{
    /// <summary>
    /// The tests read the server store after acting, so they check both what the app shows and what
    /// it sent.
    /// </summary>
    public class LeaveListsTests
    {
        // Jane signed in, on Home (past the first-run intro).
        static async Task<OnDevice> Home(Action<JsonObject> jane = null, Action<Store> arrange = null)
        {
            // Both edits run while the store is being set up, before the app first loads, so the
            // first screen already reflects them.
            var d = await OnDevice.Start(s =>
            {
                jane?.Invoke(s.Employee(5001));
                arrange?.Invoke(s);
            });
            d.SignIn();
            // The intro pager is present only on a first run, so GetStarted is called only when it
            // is found.
            if (d.Phone.Find("intro_viewPager") != null)
                d.GetStarted();
            return d;
        }

        /// <summary>
        /// Formats a day relative to today as it appears in the list rows, e.g. Day(-20) for a row
        /// ending 20 days ago.
        /// </summary>
        static string Day(int days) => DateTime.Today.AddDays(days).ToString("MM/dd/yy");

        // The page the web view ends on, once loaded.
        static WebView Page(OnDevice d)
        {
            var web = (WebView)d.Phone.Find("webView");
            // Waits up to 10 seconds for PageLoaded to get a value; the callers then assert that
            // the value is true.
            Assert.True(SpinWait.SpinUntil(() => web.PageLoaded != null, 10000));
            return web;
        }

        [Fact]
        public async Task HistoryListsClaimsWithTheirReviews()
        {
            await using var d = await Home();
            var s = d.Screen;
            // Row text is matched exactly, including the ordering of fields: title, date range,
            // status.
            Assert.Contains($"listView[0] \"Family Medical Leave - Self\" \"{Day(-60)} - {Day(-20)}\" \"Certified\"", s);
            Assert.Contains($"listView[0].reviewList[0] \"Review #2\" \"{Day(-30)} - {Day(-20)}\" \"Intermittent: 2 per month/1 day\" \"Designation Pending\" \"1\"", s);
            Assert.Contains($"listView[0].reviewList[1] \"Review #1\" \"{Day(-60)} - {Day(-54)}\" \"Continuous\" \"Certified\" \"1\"", s);
            Assert.DoesNotContain("empty_summary_layout", s);
            Assert.DoesNotContain("dialog", s);
        }

        [Fact]
        public async Task AReviewOpensContinuousOrIntermittentDetails()
        {
            await using var d = await Home();
            // Review index 1 is Review #1, the continuous one, which opens the continuous details
            // screen.
            d.Do("tap listView[0].reviewList 1");
            var s = d.Screen;
            Assert.StartsWith("screen ContinuousLeaveActivity", s);
            Assert.Contains("txtLeaveReview TextView \"Review #1\"", s);
            Assert.Contains($"txtLeaveDates TextView \"{Day(-60)} - {Day(-54)}\"", s);
            Assert.Contains("txtLeaveDuration TextView \"Continuous\"", s);
            Assert.Contains("txtLeaveReason TextView \"Serious Health Condition\"", s);
            // Index 0 is Review #2, the intermittent one, which opens a different activity.
            d.Do("back", "tap listView[0].reviewList 0");
            s = d.Screen;
            Assert.StartsWith("screen IntLeaveDetailsActivity", s);
            Assert.Contains("txtLeaveReview TextView \"Review #2\"", s);
            Assert.Contains("txtLeaveFrequency TextView \"2 per month\"", s);
            Assert.Contains("txtLeaveDurationText TextView \"1 day\"", s);
        }

        [Fact]
        public async Task AReviewsDateCountOpensItsDates()
        {
            // A second claim whose one review has no dates (its row carries no dates review id) and no duration type.
            await using var d = await Home(e =>
            {
                // The copy is taken with DeepClone so that changing it leaves the seeded first
                // claim untouched.
                var claim = e.All("Claims").First().DeepClone().AsObject();
                var review = claim.All("Reviews").First();
                review.Remove("HXLeaveReview_LvDurationTypeId");
                review["HXLeaveReview_LvReviewId"] = 9103;
                // One empty date object and no dates review id; the list below shows this review's
                // date count as "0".
                review["Dates"] = new JsonArray(new JsonObject());
                claim["HXLeaveClaim_LvClaimId"] = 9002;
                claim["Reviews"] = new JsonArray(review.DeepClone());
                e.A("Claims").Add(claim);
            });
            // reviewList[1] of the first claim is Review #1, whose dates are 60 to 56 days ago.
            d.Do("tap listView[0].reviewList[1].txtReviewDateCount");
            var s = d.Screen;
            Assert.StartsWith("screen LeaveDatesActivity \"Leave Dates\"", s);
            Assert.Contains($"listView[0] \"{Day(-60)} - {Day(-56)}\" \"40.00 hours\" \"Approved\"", s);
            Assert.DoesNotContain("listView[1]", s);
            // Review #2's dates screen shows only its single pending day.
            d.Do("menu home", "tap listView[0].reviewList[0].txtReviewDateCount");
            Assert.Contains($"listView[0] \"{Day(-25)} - {Day(-25)}\" \"4.00 hours\" \"Pending\"", d.Screen);
            d.Do("menu home");
            Assert.Matches("listView\\[1\\].reviewList\\[0\\] \"Review #1\".* \"0\"\n", d.Screen);
            // Tapping a zero count opens nothing, so RootView stays on top.
            d.Do("tap listView[1].reviewList[0].txtReviewDateCount");
            Assert.StartsWith("screen RootView", d.Screen);
        }

        [Fact]
        public async Task AwaitingReviewListsRequestsNewestFirst()
        {
            await using var d = await Home(e =>
            {
                // A request whose dates are the minimum DateTime value and whose hours are zero
                // shows as "Date Unknown", the same as the next request, which has no date or hour
                // fields at all.
                e.A("Inbound").Add(new JsonObject
                {
                    ["WebIntakeReviewId"] = 7002, ["AccountTypeId"] = 31, ["AccountTypeDESC"] = "Family Medical Leave", ["CertRelationDESC"] = "Spouse",
                    ["ReqBegDate"] = "0001-01-01T00:00:00", ["ReqEndDate"] = "0001-01-01T00:00:00", ["ReqDurationHours"] = 0, ["StatusDesc"] = "Pending"
                });
                // No dates and no hours at all.
                e.A("Inbound").Add(new JsonObject { ["WebIntakeReviewId"] = 7003, ["AccountTypeId"] = 5, ["AccountTypeDESC"] = "Personal", ["StatusDesc"] = "Pending" });
            });
            d.Do("tap sliding_tabs 1");
            var s = d.Screen;
            // The seeded dated request is listed first, ahead of the two added ones.
            Assert.Contains($"listView[0] \"Personal\" \"{Day(14)} - {Day(15)}\" \"16.00 hours\" \"Pending\"", s);
            Assert.Contains("listView[1] \"Family Medical Leave - Spouse\" \"Date Unknown\" \"Pending\"", s);
            Assert.Contains("listView[2] \"Personal\" \"Date Unknown\" \"Pending\"", s);
            Assert.DoesNotContain("pbRoundCornerProgressBar", s);
            Assert.DoesNotContain("empty_summary_layout", s);
            // Back from the background without a network: the reload stops at the network message, and so does the spinner.
            d.Do("network off", "home", "open");
            // Dismisses however many network dialogs the reload raises before the spinner is
            // checked.
            while (d.Screen.StartsWith("dialog"))
                d.Do("tap positive_button");
            Assert.DoesNotContain("pbRoundCornerProgressBar", d.Screen);
        }

        [Fact]
        public async Task EmptyListsShowTheirSummary()
        {
            await using var d = await Home(e =>
            {
                // All three lists are cleared, so each tab and the communication menu show their
                // empty summaries.
                e.A("Claims").Clear();
                e.A("Inbound").Clear();
                e.A("Inbox").Clear();
            });
            Assert.Contains("empty_summary_layout LinearLayout\n- TextView \"No absence history\"", d.Screen);
            d.Do("tap sliding_tabs 1");
            Assert.Contains("- TextView \"No requests awaiting review\"", d.Screen);
            d.Do("menu layout_Communication");
            var s = d.Screen;
            Assert.Contains("- TextView \"No messages\"", s);
            Assert.DoesNotContain("listView", s);
        }

        [Fact]
        public async Task InboxShowsADocumentOrNotAvailable()
        {
            await using var d = await Home();
            d.Do("menu layout_Communication");
            var s = d.Screen;
            // Dates use the current culture's short date pattern, so the expected text follows the
            // test machine's culture.
            Assert.Contains($"listView[0] \"Certification Notice\" \"{DateTime.Today.AddDays(-55):d}\"", s);
            Assert.Contains($"listView[1] \"Request for Documents\" \"{DateTime.Today.AddDays(-28):d}\"", s);
            d.Do("tap listView 0");
            var web = Page(d);
            Assert.True(web.PageLoaded);
            Assert.StartsWith("file:///android_asset/pdfviewer/index.html?file=", web.Url);
            var sent = d.Store.Employee(5001).All("Inbox").First().S("Document");
            // The file named after "file=" in the viewer URL is decoded as Latin-1 and must equal
            // the Document string the store sent, byte for byte.
            Assert.Equal(sent, Encoding.Latin1.GetString(File.ReadAllBytes(web.Url.Substring(web.Url.IndexOf("file=") + 5))));
            // Opening the message makes the app report it opened, which sets OpenDate in the
            // store.
            Assert.NotNull(d.Store.Employee(5001).All("Inbox").First()["OpenDate"]);
            d.Do("back", "tap listView 1");
            web = Page(d);
            Assert.True(web.PageLoaded);
            // A message without a document is shown as a page under the API base taken from the
            // MYLEAVE_API environment variable.
            Assert.Equal(Environment.GetEnvironmentVariable("MYLEAVE_API") + "DocumentApi/api/v1/communication/NotAvailable", web.Url);
        }

        [Fact]
        public async Task AccountBalanceShowsEachBenefitsBar()
        {
            // With the first entitlement's maximum set to 100, its bar splits into 44 used and 56
            // left, which add up to 100.
            await using var d = await Home(e => e.All("Entitlements").First()["m_COMP_AB_COL_MAXTIME"] = 100);
            d.Do("menu layout_Accounts");
            var s = d.Screen;
            // The title and its bar are consecutive lines; the second benefit's 16 and 64 add up
            // to 80.
            Assert.Contains("- TextView \"Family Medical Leave - (Rolling 12 months)\"\n- StackBarView \"44.00 hours\" \"56.00 hours\"", s);
            Assert.Contains("- TextView \"Personal Leave - (Calendar year)\"\n- StackBarView \"16.00 hours\" \"64.00 hours\"", s);
        }

        [Theory]
        [InlineData(1650, true)]
        [InlineData(0, false)]
        public async Task EmployeeInformationShowsStateHoursOnlyAboveZero(double stateHours, bool shown)
        {
            // State hours of 1650 should appear; 0 should hide both the value and its label.
            await using var d = await Home(e => e["HrsWorkedPastForState"] = stateHours);
            d.Do("menu layout_Account_Info");
            var s = d.Screen;
            // Both worked-hours lines are dated seven days before today, in the short date
            // pattern.
            var asOf = DateTime.Today.AddDays(-7).ToString("d");
            Assert.Contains("lbl_hireDate TextView \"" + new DateTime(2015, 3, 2).ToString("d") + "\"", s);
            Assert.Contains("lbl_worked12months TextView \"1840.5 hours \\nas of " + asOf + "\"", s);
            Assert.Equal(shown, s.Contains("lbl_worked6months TextView \"1650 hours \\nas of " + asOf + "\""));
            Assert.Equal(shown, s.Contains("lbl_for_worked6months"));
        }
    }
}

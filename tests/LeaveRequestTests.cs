/*
 * Runs the three-step leave request on the device from Home's floating buttons through to the
 * "Awaiting Review" tab, then reads the saved request back from the server store. The helpers
 * build command sequences for the device: waiting for text to appear, picking dates, opening step
 * 3 with its address section, and dismissing dialogs. Requests are dated from a computed Monday so
 * that weekday-based hour totals are predictable. The tests cover a continuous request, an
 * intermittent one with a custom schedule, an extension with unknown dates, each step's input
 * checks, and moving between steps and cancelling.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Stubs.Server;
using Xunit;

namespace Peldevia.myleave.Tests
{
    // The three-step leave request from Home's buttons to "Awaiting Review", on the device.
    public class LeaveRequestTests
    {
        // A Monday after the seeded request awaiting review (which begins in 14 days).
        static readonly DateTime Monday = DateTime.Today.AddDays(21 - ((int)DateTime.Today.DayOfWeek + 6) % 7);

        /// <summary>
        /// Waits for the login field before signing in, and always passes the intro, so every test
        /// begins on Home.
        /// </summary>
        static async Task<OnDevice> Home(Action<Store> arrange = null)
        {
            var d = await OnDevice.Start(arrange);
            Shows(d, "txtLoginId");
            d.SignIn();
            d.GetStarted();
            return d;
        }

        // The screen once it shows the text (or no longer does): on a busy machine what loads in the
        // background may land after the device first looks idle.
        static string Shows(OnDevice d, string text, bool shown = true)
        {
            // Polls every 100 ms for up to 10 seconds until the presence of the text matches
            // shown, then asserts once more so that a timeout fails with the whole screen in the
            // message.
            for (var watch = Stopwatch.StartNew(); d.Screen.Contains(text) != shown && watch.ElapsedMilliseconds < 10000;)
                Thread.Sleep(100);
            var screen = d.Screen;
            Assert.True(screen.Contains(text) == shown, (shown ? "Not shown: " : "Shown: ") + text + "\n" + screen);
            return screen;
        }

        // Step 1 of a new request (or an extension) once its lists have arrived.
        static void Start(OnDevice d, string fab = "fab1")
        {
            d.Do("tap " + fab);
            // The ninth policy entry appearing shows that the policy list has finished loading.
            Shows(d, "LeaveIsForDrpdn[8]");
        }

        /// <summary>
        /// Yields three commands: open the date field, enter the day in yyyy-MM-dd form, and
        /// confirm, e.g. "type date 2024-05-06" for a day in May.
        /// </summary>
        static string[] Pick(string field, DateTime day) => new[] { "tap " + field, "type date " + day.ToString("yyyy-MM-dd"), "tap ok" };

        // Step 3 once the employee's details and the states have arrived, its address section open.
        static string Review(OnDevice d)
        {
            d.Do("check SwtchAddressChange on");
            // New York being selected at index 32 shows that both the employee's address and the
            // state list have arrived.
            return Shows(d, "ddlState[32] \"New York\" [x]");
        }

        static void Says(OnDevice d, string message)
        {
            // Asserts the dialog text first, then closes it so the next command reaches the screen
            // behind it.
            Assert.Contains("dia_desc TextView \"" + message + "\"", d.Screen);
            d.Do("tap positive_button");
        }

        static JsonArray Requests(OnDevice d) => d.Store.Employee(5001).A("Requests");

        [Fact]
        public async Task NewContinuousLeaveIsSavedAndAwaitsReview()
        {
            await using var d = await Home();
            // Today plus 21 minus the days since Monday always lands on a Monday 15 to 21 days
            // ahead; e.g. on a Wednesday (DayOfWeek 3), (3+6)%7 is 2, so 19 days. The end date, 11
            // days after that Monday, is the next week's Friday.
            var end = Monday.AddDays(11);
            Start(d);
            d.Do("select LeaveIsForDrpdn 1", "check SwtchDisability on", "check SwtchWorkInjury on", "tap NextBtn");
            Assert.StartsWith("screen RequestNewLeaveViewStepTwoActivity \"Dates\"", Shows(d, "WorkScheduleDrpdn[1]"));
            d.Do(Pick("ReqBegDate", Monday));
            d.Do(Pick("ReqEndDate", end));
            d.Do("select PayTypeDrpdn 1", "tap NextBtn");
            var review = Review(d);
            Assert.Contains("ContinuousDateView TextView \"" + Monday.ToString("MM/dd/yyyy") + " - " + end.ToString("MM/dd/yyyy") + "\"", review);
            Assert.Contains("lblLeaveRelatedTo TextView \"Disability & Injury\"", review);
            Assert.Contains("txtSupervisorEmail TextView \"sam.boss@company.example\"", review);
            Assert.Contains("Address1 EditText \"12 Main Street\"", review);
            Assert.Contains("lblWorkSchedule TextView \"Monday to Friday, 8 hours\"\nLeaveInformationSection CardView\nlblSelectedPolicy TextView \"Your own medical condition (not pregnancy)\"\nlblReasonDesc TextView \"\"\nlblDurationType TextView \"Continuous (a block of days)\"\nlblPayCodeId TextView \"12702\"", review);
            d.Do("type City Albany", "tap NextBtn_req_4");
            Assert.Matches("^screen RootView(.|\n)*toast \"Leave Request Saved\"", d.Screen);
            d.Do("tap sliding_tabs 1");
            // Two working weeks of Monday to Friday at 8 hours a day: 10 days times 8 gives 80.00
            // hours.
            Shows(d, "listView[0] \"FML - Self\" \"" + Monday.ToString("MM/dd/yy") + " - " + end.ToString("MM/dd/yy") + "\" \"80.00 hours\" \"Pending\"");
            var r = Requests(d).Single();
            // The store holds the typed city and the values the step-3 screen showed, including
            // the 80 hours.
            Assert.Equal(("Albany", "33", 55555, 25904, "12702", 80d), (r.S("City"), r.S("State"), r.I("hdMode"), r.I("CertRelatedQId"), r.S("PayCodeId1"), r.D("DurationHours")));
            Assert.Equal(("sam.boss@company.example", "hr@company.example"), (r.S("ConfirmationEmailAddress1"), r.S("ConfirmationEmailAddress3")));
        }

        [Fact]
        public async Task NewIntermittentLeaveWithAnOtherWorkSchedule()
        {
            await using var d = await Home();
            // Two days of leave, on Monday and on the Wednesday two days later.
            var second = Monday.AddDays(2);
            Start(d);
            d.Do("select LeaveIsForDrpdn 4", "tap NextBtn");
            Shows(d, "WorkScheduleDrpdn[1]");
            d.Do("select DurationTypeDrpdn 1", "type ReqDurationHour 4", "type ReqDurationMinute 30");
            d.Do(Pick("IntermitDate", Monday));
            d.Do("tap AddDayBtn");
            d.Do(Pick("IntermitDate", second));
            d.Do("tap AddDayBtn", "tap WorkScheduleOtherBtn");
            Assert.Contains("w1monTxt EditText \"8\"", d.Screen);
            // Week 1's Monday goes from 8 to 10 and week 2's Friday from 8 to 6, so the week
            // totals below become 42 and 38.
            d.Do("type w1monTxt 10", "type w2friTxt 6", "tap saveschedulebtn");
            Assert.Contains("WorkScheduleDrpdn[1] \"Other\" [x]", d.Screen);
            d.Do("tap NextBtn");
            var review = Review(d);
            // 4 hours 30 minutes is shown as "4.30hrs" and as the decimal 4.5; two such days give
            // the 9.00 hours in the list.
            Assert.Contains("IntermitTableView[1] \"" + second.ToString("MM/dd/yyyy") + "\" \"4.30hrs\" \"4.5\"", review);
            Assert.Contains("lblWorkSchedule TextView \"Other\"", review);
            Assert.Contains("lblDurationType TextView \"Intermittent", review);
            d.Do("tap NextBtn_req_4", "tap sliding_tabs 1");
            Shows(d, "listView[0] \"FML - Spouse\" \"" + Monday.ToString("MM/dd/yy") + " - " + second.ToString("MM/dd/yy") + "\" \"9.00 hours\"");
            var r = Requests(d).Single();
            Assert.Equal((12546, 2, "2", 10d, 6d, 42d, 38d), (r.I("DurationType"), r.A("aSelDates").Count, r.S("WorkScheduleType"), r.D("g_WIR_W1_Mon"), r.D("g_WIR_W2_Fri"), r.D("g_WIR_W1_Total"), r.D("g_WIR_W2_Total")));
        }

        [Fact]
        public async Task ExtensionWithUnknownDatesAndNoConfirmationEmails()
        {
            await using var d = await Home(s =>
            {
                // Turning off confirmation emails hides the confirmation section on step 3, and
                // the setting on the next line turns off the work-schedule option.
                s.Client(100)["RequestConfirmationEmail"] = false;
                s.Client(100)["DynamicSettings"]["ADDNEW_2_WORKSCHEDULEENABLED"] = false;
            });
            Start(d, "fab2");
            Assert.StartsWith("screen RequestNewLeaveActivity \"Extend a Leave\"", d.Screen);
            d.Do("type ReferenceId FML-9001", "select LeaveIsForDrpdn 8");
            Shows(d, "RelationLeaveDrpdn[2]");
            d.Do("select LeaveForOTherDrpdn 1", "select RelationLeaveDrpdn 2", "tap NextBtn");
            // A reference id containing letters is rejected; the numeric "9001" entered next is
            // accepted.
            Says(d, "Please enter a valid Leave Reference ID.");
            d.Do("type ReferenceId 9001", "tap NextBtn");
            Shows(d, "LblInstructions TextView \"Until when do you need the leave?\"");
            d.Do("select DurationTypeDrpdn 2", "tap NextBtn");
            Review(d);
            // Waits until the confirmation container is absent rather than present.
            var review = Shows(d, "SendConfirmation_Container", false);
            Assert.Contains("\"Review your extension, then submit it.\"", review);
            Assert.Contains("lblReferenceId TextView \"9001\"\nlblSelectedPolicy TextView \"Other\"\nlblReasonDesc TextView \"\"\nlblDurationType TextView \"I don't know my dates yet\"", review);
            Assert.DoesNotContain("ContinuousViewBox", review);
            Assert.DoesNotContain("IntermitViewBox", review);
            Assert.Contains("WorkInformationSection", review);
            d.Do("tap NextBtn_req_4", "tap sliding_tabs 1");
            // The unknown-dates request is at index 1, after the seeded dated request.
            Shows(d, "listView[1] \"FML - Spouse\" \"Date Unknown\" \"Pending\"");
            var r = Requests(d).Single();
            Assert.Equal((9001, 55556, true, 25857, 26114, false), (r.I("ReferenceID"), r.I("hdMode"), r.B("isUnknownLeave"), r.I("CertReasonId"), r.I("CertRelationId"), r.B("SendLeaveRequestConfirmationEmailEnabled")));
        }

        [Fact]
        public async Task EachStepChecksItsInput()
        {
            await using var d = await Home();
            Start(d);
            // Step 1 with nothing selected; the messages that follow come one at a time as each
            // missing field is filled.
            d.Do("tap NextBtn");
            Says(d, "Please select a leave Policy.");
            d.Do("select LeaveIsForDrpdn 8");
            Shows(d, "RelationLeaveDrpdn[2]");
            d.Do("tap NextBtn");
            Says(d, "Please select reason for leave.");
            d.Do("select LeaveForOTherDrpdn 1", "tap NextBtn");
            Says(d, "Please select relation for leave.");
            // The first NextBtn moves to step 2; the second tries to leave step 2 without dates.
            d.Do("select RelationLeaveDrpdn 1", "tap NextBtn", "tap NextBtn");
            Says(d, "Please select the begin and end dates of your leave.");
            d.Do("select DurationTypeDrpdn 1", "tap NextBtn");
            Says(d, "Please add the days of your leave.");
            // A day with no time set is refused when added.
            d.Do(Pick("IntermitDate", Monday));
            d.Do("tap AddDayBtn");
            Says(d, "Please select a day and the time you will be away.");
            d.Do("select DurationTypeDrpdn 0");
            d.Do(Pick("ReqBegDate", Monday));
            // An end date three days before the begin date still passes step 2; it is only refused
            // at submission, after the email check.
            d.Do(Pick("ReqEndDate", Monday.AddDays(-3)));
            d.Do("tap NextBtn");
            Review(d);
            d.Do("type txtOtherEmail friend@mail.example,bad@", "tap NextBtn_req_4");
            Says(d, "Other email(s) is not valid email.");
            d.Do("type txtOtherEmail friend@mail.example", "tap NextBtn_req_4");
            Says(d, "The end date is before the begin date.");
            // No validation path saved a request.
            Assert.Empty(Requests(d));
        }

        [Fact]
        public async Task MovingBetweenStepsKeepsTheDraftAndCancelEndsIt()
        {
            await using var d = await Home();
            var edd = Monday.AddDays(60);
            Start(d);
            d.Do("select LeaveIsForDrpdn 2", "tap ExpectedDelivery", "type date " + edd.ToString("yyyy-MM-dd"), "type PregnancyPlan Back in June", "tap NextBtn");
            d.Do(Pick("ReqBegDate", Monday));
            d.Do(Pick("ReqEndDate", Monday.AddDays(4)));
            // Jumping back to step 1 keeps the policy, expected delivery date and plan already
            // entered.
            d.Do("tap NextBtn", "tap Step1");
            Assert.Matches("LeaveIsForDrpdn\\[2\\] \"Your Pregnancy\" \\[x\\](.|\n)*ExpectedDelivery EditText \"" + edd.ToString("MM/dd/yyyy") + "\"", d.Screen);
            Assert.Contains("PregnancyPlan EditText \"Back in June\"", d.Screen);
            d.Do("tap btnStep2");
            Assert.Contains("ReqEndDate EditText \"" + Monday.AddDays(4).ToString("MM/dd/yyyy") + "\"", d.Screen);
            d.Do("tap Step3");
            Assert.Contains("lbl_pregnancyPlan TextView \"Back in June\"", d.Screen);
            // Back on step 1 without a network the policies do not load, so the kept one matches none.
            d.Do("network off", "tap Step1");
            // Without a network the policy list does not load, so the policy kept in the draft
            // matches no entry and step 1 reports that none is selected.
            Says(d, "No network available. Please check your network!");
            d.Do("tap NextBtn");
            Says(d, "Please select a leave Policy.");
            d.Do("network on", "tap btnStep3");
            // Cancelling from step 3 discards the draft; the next Start opens a new request.
            d.Do("tap CancelBtn_req_4");
            Start(d);
            // On a new draft the step-2 button leaves the screen on step 1, and the earlier plan
            // text is gone.
            d.Do("tap btnStep2");
            Assert.StartsWith("screen RequestNewLeaveActivity", d.Screen);
            Assert.DoesNotContain("Back in June", d.Screen);
            d.Do("tap CancelBtn");
            Assert.StartsWith("screen RootView", d.Screen);
            Start(d);
            // Cancel on step 2 also returns to Home, and no cancelled draft reaches the store.
            d.Do("select LeaveIsForDrpdn 7", "tap NextBtn", "tap CancelBtn");
            Assert.StartsWith("screen RootView", d.Screen);
            Assert.Empty(Requests(d));
        }
    }
}

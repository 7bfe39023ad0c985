/*
 * Opens every non-launcher activity and every MvxFragment in the app assembly on a signed-in
 * device, one after another, and fails with a list of what went wrong on each. Console.Error is
 * captured so that binding warnings can be read back per screen. Each screen is reached through
 * the MvvmCross navigation service with its view model and, where one is prepared, its navigation
 * data; activities with no generic view-model base are started by Intent from the current top
 * activity. After each screen it collects new device errors, binding warnings, navigation
 * exceptions and whether the screen actually came to the front.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using AndroidX.Fragment.App;
using MvvmCross;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Navigation;
using Peldevia.myleave.Droid;
using Peldevia.myleave.SharedLib;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Services;
using Peldevia.myleave.SharedLib.ViewModels;
using Xunit;

namespace Peldevia.myleave.Tests
{
    /// <summary>
    /// Each view is opened on the same device session, so one screen's failures are attributed to
    /// it only by snapshotting the error count and clearing the captured log before it opens.
    /// </summary>
    public class AllScreensTest
    {
        // Binding warnings that come from a job's code, not from a layout, id or resource.
        static readonly Dictionary<string, string[]> KnownWarnings = new Dictionary<string, string[]>
        {
            ["AccountInformationActivity"] = new[] { "IsLoaderVisible" }, // issue 7: no such property on the activity
            ["RequestNewLeaveStepThreeActivity"] = new[] { "IsLoaderVisible", "ShowSaveToast" }, // issue 8: no such property
        };

        /// <summary>
        /// Opens each activity and fragment of 001 with its view model as the app does (plain activities by
        /// Intent); fails on a crash, a failed navigation, a binding with a missing target or view, or a
        /// screen that does not show.
        /// </summary>
        [Fact]
        public async Task EveryActivityAndFragmentOpensWithItsViewModel()
        {
            // Receives everything written to Console.Error during the run, which is where the
            // binding warnings filtered below are read from.
            var log = new StringWriter();
            var stderr = Console.Error;
            // Synchronized because UI-thread and test-thread writes can reach the writer
            // concurrently; the real stream is put back in the finally block.
            Console.SetError(TextWriter.Synchronized(log));
            try
            {
                await using var d = await OnDevice.Start();
                d.SignIn();
                var api = Mvx.IoCProvider.Resolve<IService>();
                var history = await api.GetLeaveHistory(new LeaveHistoryRequest());
                // The leave item for the continuous details screen is the first one whose duration
                // type id is not 12546; the intermittent screen below gets the first one that has
                // it, so the seeded history must hold one of each or First throws.
                var continuous = history.First(i => i.HXLeaveReview_LvDurationTypeId != 12546);
                Settings.RegistrationSession = new EmployeeSessionRegistration { clientId = 100, Erid = 200 }; // as register step 1 keeps it
                // The same instance is handed to both step-two and step-three view models.
                var step = new NavigationData { IsReloaded = 1 };
                var parameters = new Dictionary<Type, INavigationData>
                {
                    [typeof(CheckVersionViewModel)] = new CheckVersionViewModel().CheckVersionAndAssignData(await api.GetVersionControlInfo()),
                    [typeof(ContLeaveDetailsViewModel)] = new NavigationDataLeaveItem { LeaveItem = continuous },
                    [typeof(IntLeaveDetailsViewModel)] = new NavigationDataLeaveItem { LeaveItem = history.First(i => i.HXLeaveReview_LvDurationTypeId == 12546) },
                    [typeof(LeaveDatesViewModel)] = new GenericNavigationData { ID = continuous.HXLeaveDates_LvReviewId.ToString() },
                    [typeof(InboxDetailViewModel<LeaveItemInbox>)] = new GenericNavigationData { ID = "8001" },
                    [typeof(RegisterStepTwoViewModel)] = new NavigationDataString { text = "john.smith@company.example" },
                    [typeof(RequestNewLeaveViewStepTwoViewModel)] = step,
                    [typeof(RequestNewViewLeaveStepThreeViewModel)] = step,
                };
                var navigation = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
                var failures = new List<string>();
                // The null-conditional makes activities without an ActivityAttribute count as
                // non-launchers, so they are included; only an explicit MainLauncher = true
                // excludes one.
                var views = typeof(MainApplication).Assembly.GetTypes().Where(t => !t.IsAbstract &&
                    (typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher != true || typeof(MvxFragment).IsAssignableFrom(t)));
                foreach (var view in views)
                {
                    // The view model is taken as the first generic argument of the direct base
                    // type; a view whose base is not generic gets null and is opened by Intent
                    // instead.
                    var viewModel = view.BaseType.IsGenericType ? view.BaseType.GetGenericArguments()[0] : null;
                    // Snapshot of the error count, so only errors raised while this view opens are
                    // reported for it.
                    int errors = d.Phone.Errors.Count;
                    log.GetStringBuilder().Clear();
                    // The navigation call runs on the UI thread; the returned task is kept so that
                    // a fault can be read after the wait below.
                    var opened = d.Phone.Ui.Invoke(() =>
                    {
                        if (viewModel != null)
                            return parameters.TryGetValue(viewModel, out var p) ? navigation.Navigate(viewModel, p) : navigation.Navigate(viewModel);
                        // A plain activity is started from whatever activity is on top, with an
                        // explicit Intent for its type.
                        d.Phone.Top.StartActivity(new Intent(d.Phone.Top, view));
                        return Task.CompletedTask;
                    });
                    // Gives the navigation and layout time to settle before the top activity is
                    // read.
                    d.Do("wait");
                    var top = d.Phone.Top;
                    // A fragment counts as shown only when the top activity hosts a fragment
                    // tagged with the view's class name whose view is visible.
                    bool shown = d.Phone.Ui.Invoke(() => view.IsInstanceOfType(top) ||
                        (top as FragmentActivity)?.SupportFragmentManager.FindFragmentByTag(view.Name)?.View?.IsShown == true);
                    var known = KnownWarnings.GetValueOrDefault(view.Name, new string[0]);
                    // Because && binds tighter than ||, every line starting with "error" is kept,
                    // and only "warn MvxBind" lines are filtered by "Problem seen" and the
                    // per-view known list.
                    var warnings = log.ToString().Split('\n').Where(l => l.StartsWith("error") ||
                        l.StartsWith("warn MvxBind") && !l.Contains("Problem seen") && !known.Any(l.Contains));
                    // The navigation task's AggregateException is unwrapped to its inner message;
                    // null entries (no fault, screen shown) are dropped and each remaining one is
                    // prefixed with the view name.
                    failures.AddRange(d.Phone.Errors.Skip(errors).Select(e => e.ToString().Split('\n')[0]).Concat(warnings)
                        .Append(opened.Exception?.InnerException?.Message).Append(shown ? null : "not shown, on top: " + top?.GetType().Name)
                        .Where(s => s != null).Select(s => view.Name + ": " + s));
                }
                // All views are tried before failing, so the message lists every screen's problems
                // at once.
                Assert.True(failures.Count == 0, string.Join("\n", failures));
            }
            finally
            {
                // Restores the original error stream even when the device fails to start or an
                // assertion throws.
                Console.SetError(stderr);
            }
        }
    }
}

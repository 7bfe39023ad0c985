/*
 * Exercises the Settings pages for password, notifications and time zone, along with feedback,
 * picking and uploading documents, push token registration and display, Play Services checks, and
 * sign-outs after idle time, long absence or session expiry. SignedIn starts the app, signs in and
 * passes the intro. Said runs commands, keeps the screen text and then closes every dialog. Jane
 * reads a field of store user 1 on the server. Several tests change store values before or during
 * a run, or stop the server partway through, to steer what the app receives.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.Gms.Common;
using Android.Widget;
using Firebase.Iid;
using Peldevia.myleave.Droid;
using Peldevia.myleave.SharedLib;
using Peldevia.myleave.SharedLib.Functions;
using Stubs.Server;
using Xamarin.Essentials;
using Xunit;

namespace Peldevia.myleave.Tests
{
    // The Settings pages, feedback, documents, push notifications and the idle and session sign-outs, on the device.
    public class SettingsDocsPushTests
    {
        /// <summary>
        /// Prefixes of the screen text for the login and home activities.
        /// </summary>
        const string Login = "screen LoginView", Home = "screen RootView";

        /// <summary>
        /// Unlike ToHome in the registration tests, this leaves any greeting dialog open. Tests
        /// that need a clear screen close it through Said.
        /// </summary>
        static async Task<OnDevice> SignedIn(Action<Store> arrange = null)
        {
            var d = await OnDevice.Start(arrange);
            d.SignIn();
            d.GetStarted();
            return d;
        }

        // The texts of all dialogs the phone holds; a message shown just before a screen opens stays on the screen below.
        static string Dialogs(OnDevice d) =>
            d.Phone.Ui.Invoke(() => string.Join("\n", d.Phone.Dialogs.Select(x => x.FindViewById<TextView>(Resource.Id.dia_desc)?.Text)));

        static string Said(OnDevice d, params string[] commands)
        {
            // The screen is read after the commands but before any dialog is closed, so the
            // returned text includes the dialog that the commands raised.
            d.Do(commands);
            var screen = d.Screen;
            // Taps OK for as long as the top of the screen is a dialog, so stacked dialogs are all
            // cleared. With no commands given, Said just reads the screen and clears it.
            while (d.Screen.StartsWith("dialog"))
                d.Do("tap positive_button");
            return screen;
        }

        /// <summary>
        /// Reads a string field of store user 1, the seeded account signed in by default.
        /// </summary>
        static string Jane(OnDevice d, string key) => d.Store.User(1).S(key);

        [Fact]
        public async Task ChangingThePasswordKeepsItOnTheServerAndTheDevice()
        {
            await using var d = await SignedIn();
            d.Do("menu layout_Settings", "tap listView 0", "type OldTxtPassword Leave2024!", "type TxtPassword NewPass123", "type ReTxtPassword NewPass123", "tap btnChangePassword");
            var settings = d.Screen;
            Assert.Contains("screen SettingsActivity", settings);
            Assert.Contains("toast \"Settings Saved\"", settings);
            Assert.Equal("NewPass123", Jane(d, "Password"));
            // The device keeps the password encrypted in secure storage under AuthPassword, so the
            // value is decrypted before it is compared.
            Assert.Equal("NewPass123", functions.Decrypt(await SecureStorage.GetAsync("AuthPassword")));
        }

        [Fact]
        public async Task ChangingThePasswordChecksTheFieldsAndTheServersRules()
        {
            await using var d = await SignedIn();
            d.Do("menu layout_Settings", "tap listView 0");
            // With all three fields empty, one message lists every required field, joined by
            // newlines.
            Assert.Contains("\"This field is required (password).\\nThis field is required (password 2).\\nThis field is required (current Password).\"", Said(d, "tap btnChangePassword"));
            Assert.Contains("\"These two password do not match\"", Said(d, "type OldTxtPassword Leave2024!", "type TxtPassword abcd1234", "type ReTxtPassword abcd1235", "tap btnChangePassword"));
            // abcdefgh has no digit, so the server's policy refuses it even though both entries
            // match.
            Assert.Contains("\"The new password does not meet the password policy.\"", Said(d, "type TxtPassword abcdefgh", "type ReTxtPassword abcdefgh", "tap btnChangePassword"));
            Assert.Contains("\"The current password is not correct.\"", Said(d, "type OldTxtPassword Wrong2024!", "tap btnChangePassword"));
            Assert.Contains("\"No network available. Please check your network!\"", Said(d, "network off", "tap btnChangePassword"));
            // Stopping the server while the network stays on makes the request fail. The app shows
            // its generic contact-admin message instead of the no-network one.
            await d.Server.StopAsync();
            Assert.Contains("\"Please contact Admin or check your network\"", Said(d, "network on", "tap btnChangePassword"));
            Assert.DoesNotContain("activityIndicator", d.Screen);
            // None of the refused attempts may have changed the stored password.
            Assert.Equal("Leave2024!", Jane(d, "Password"));
        }

        [Fact]
        public async Task NotificationsShowTheAddressesAndSaveTheChosenOnes()
        {
            await using var d = await SignedIn();
            d.Do("menu layout_Settings", "tap listView 1");
            // Only the work email starts enabled. Each switch sits next to the address it stands
            // for.
            Assert.Contains("swtEnableNotitication SwitchCompat \"Email notifications\" [x]\nswtWorkEmailSection SwitchCompat \"Work email\" [x]\nlblEmailWorkEmailSection TextView \"jane.doe@company.example\"\n"
                + "swtUserEmailSection SwitchCompat \"Login email\" [ ]\nlblEmailUserEmailSection TextView \"jane.doe@company.example\"\nswtPersonalEmailSection SwitchCompat \"Personal email\" [ ]\n"
                + "lblEmailPersonalEmailSection TextView \"jane@mail.example\"\nswtSecondaryEmailSection SwitchCompat \"Secondary email\" [ ]", d.Screen);
            Assert.Contains("\"Settings Saved\"", Said(d, "check swtSecondaryEmailSection on", "tap btnSaveNotification"));
            // Turning on Secondary email is saved as USER2, added after WORK.
            Assert.Equal("WORK,USER2", Jane(d, "Preference"));
            Said(d, "check swtEnableNotitication off", "tap btnSaveNotification");
            // Turning off the master switch saves an empty preference, whatever the single
            // switches show.
            Assert.Equal("", Jane(d, "Preference"));
        }

        [Fact]
        public async Task TimeZonePreselectsTheSessionsZoneAndSavesTheChosenOne()
        {
            await using var d = await SignedIn();
            d.Do("menu layout_Settings", "tap listView 2");
            // Row 5 is preselected from the session's zone. Choosing row 2, Pacific, is stored as
            // offset "8", and reopening the page shows row 2 selected.
            Assert.Contains("TimeZoneDropdown[5] \"Eastern - ET\" [x]", d.Screen);
            Assert.Contains("\"Settings Saved\"", Said(d, "select TimeZoneDropdown 2", "tap btnSaveTimeZone"));
            Assert.Equal("8", Jane(d, "TimeZoneOffset"));
            d.Do("back", "tap listView 2");
            Assert.Contains("TimeZoneDropdown[2] \"Pacific - PT\" [x]", d.Screen);
            // An offline save is refused, and the stored offset stays at 8.
            Assert.Contains("\"No network available. Please check your network!\"", Said(d, "network off", "select TimeZoneDropdown 0", "tap btnSaveTimeZone"));
            Assert.Equal("8", Jane(d, "TimeZoneOffset"));
        }

        [Fact]
        public async Task FeedbackNeedsATextAndIsSent()
        {
            await using var d = await SignedIn();
            // Sending without text is refused. The sent text lands in the store's first Feedback
            // entry under the user's login.
            Assert.Contains("\"Please enter your feedback comments\"", Said(d, "menu layout_Feedback", "tap sendFeedback"));
            d.Do("type feedbackText Works well", "tap sendFeedback");
            var home = d.Screen;
            Assert.Contains(Home, home);
            Assert.Contains("toast \"Feedback Submitted.\"", home);
            var sent = d.Store.Data["Feedback"][0];
            Assert.Equal(("Works well", OnDevice.Jane), (sent.S("Message"), sent.S("UserName")));
        }

        /// <summary>
        /// Each call uses a new temporary directory, so repeated names such as "3.pdf" cannot
        /// collide. The bytes are index i cast to byte, wrapping at 256, except the first two,
        /// which are 0xFF and 0xD8. For size 10 that gives FF D8 02 03 and so on up to 09.
        /// </summary>
        static string NewFile(string name, int size)
        {
            var path = Path.Combine(Directory.CreateTempSubdirectory().FullName, name);
            File.WriteAllBytes(path, Enumerable.Range(0, size).Select(i => (byte)(i == 0 ? 0xFF : i == 1 ? 0xD8 : i)).ToArray());
            return path;
        }

        [Fact]
        public async Task DocumentsArePickedPhotographedDeletedAndUploaded()
        {
            await using var d = await SignedIn();
            var tiff = NewFile("scan.tif", 0);
            // The empty file is overwritten with 40 ASCII bytes, the length the upload is later
            // expected to keep.
            File.WriteAllBytes(tiff, Encoding.ASCII.GetBytes("II*\0 a TIFF, which Android cannot decode"));
            // button1 picks a file and button5 takes a photo, whose file is supplied as shot.jpg.
            // The photo shows up under a generated name beginning with "doc_".
            d.Do("menu layout_Docs", "tap button1", "file " + NewFile("form.pdf", 3000), "tap button1", "file " + NewFile("note.txt", 10), "tap button5", "file " + NewFile("shot.jpg", 500), "tap button1", "file " + tiff);
            Assert.Contains("gridview[0] \"form.pdf\"\ngridview[1] \"note.txt\"\ngridview[2] \"doc_", d.Screen);
            Assert.Contains("gridview[3] \"scan.tif\"", d.Screen);
            // The delete button appears only once a tile is selected. Selecting tile 1 and tapping
            // button4 removes note.txt, and button2 uploads the rest.
            Assert.DoesNotContain("button4", d.Screen);
            d.Do("tap gridview 1", "tap button4", "tap button2");
            var home = d.Screen;
            Assert.Contains(Home, home);
            Assert.Contains("toast \"Documents Uploaded\"", home);
            // The TIFF that cannot be decoded must not leave a recorded app error.
            Assert.Empty(d.Phone.Errors);
            var kept = d.Store.Uploads[1];
            // The photo's generated name is reduced to its extension, so the three uploads compare
            // as ("form.pdf", 3000), ("jpg", 500) and ("scan.tif", 40).
            Assert.Equal(new[] { ("form.pdf", 3000), ("jpg", 500), ("scan.tif", 40) }, kept.Select(f => (f.Name.StartsWith("doc_") ? Path.GetExtension(f.Name).Substring(1) : f.Name, f.Bytes.Length)));
        }

        [Fact]
        public async Task DocumentSizesAreCheckedAgainstTheSettings()
        {
            await using var d = await SignedIn(s =>
            {
                // The message shows 4 divided by 1024 = 0.00390625 MB, so MaxFileSize is read per
                // kilobyte. A 5000-byte file exceeds it.
                s.Client(100)["MaxFileSize"] = 4;
                s.Data["StaticSettings"]["MAX_FILE_UPLOAD_TOTAL_SIZE"] = "10000";
            });
            d.Do("menu layout_Docs");
            Assert.Contains("\"The selected file exceeds 0.00390625 MB.\\n Please select a smaller file.\"", Said(d, "tap button1", "file " + NewFile("big.pdf", 5000)));
            // Three files of 3000 bytes each, 9000 in all, stay within the total of 10000. A
            // fourth would make 12000, which the total limit refuses.
            foreach (var i in Enumerable.Range(0, 3))
                d.Do("tap button1", "file " + NewFile(i + ".pdf", 3000));
            Assert.Contains("\"The selected files exceed 0.009765625 MB.\\nPlease remove one or more files for this upload session.\"", Said(d, "tap button1", "file " + NewFile("3.pdf", 3000)));
            // The refused fourth file is not added, so the grid still ends at index 2, right
            // before the upload button.
            Assert.Contains("gridview[2] \"2.pdf\"\nbutton2", d.Screen);
        }

        [Fact]
        public async Task TheFirstSignInRegistersThePushToken()
        {
            await using var d = await SignedIn();
            var device = d.Store.User(1)["Devices"].AsArray().Single();
            Assert.Equal((FirebaseInstanceId.Instance.Token, 56324, 2002, 1), (device.S("Token"), device.I("DeviceType"), device.I("ApplicationId"), device.I("ActiveFlag")));
            // Without this check, the tuple comparison above would also pass when both tokens are
            // null.
            Assert.NotNull(device.S("Token"));
        }

        [Fact]
        public async Task PushesShowOnceInTheAppAndLandInTheTrayOutsideIt()
        {
            await using var d = await SignedIn();
            // Opening Settings and going back leaves the app on Home in the foreground. A push
            // received then is shown as an in-app dialog instead of a tray entry.
            d.Do("menu layout_Settings", "back", "push Leave | Approved");
            Assert.Contains("dialog\ndialog_image ImageView\ndia_title TextView \"Leave\"\ndia_desc TextView \"Approved\"", d.Screen);
            d.Do("tap positive_button");
            Assert.StartsWith(Home, d.Screen);
            d.Do("home", "push Documents | Needed");
            // While the app is in the background, the push goes to the tray on the "myleave"
            // channel, and exactly one entry is expected.
            var entry = Assert.Single(d.Phone.Notifications);
            Assert.Equal(("myleave", "Documents", "Needed"), (entry.Channel, entry.Title, entry.Body));
            d.Do("open", "push Reminder | Due", "tap positive_button");
            // After reopening, a foreground push adds no tray entry, and the earlier entry is gone
            // by then.
            Assert.Empty(d.Phone.Notifications);
        }

        [Fact]
        public async Task HomeTellsWhenPlayServicesAreMissing()
        {
            await using var d = await OnDevice.Start();
            // The missing-services result is set before sign-in. Home reports it by its name in an
            // Error dialog once the intro finishes.
            d.Phone.PlayServices = ConnectionResult.ServiceMissing;
            d.SignIn();
            Assert.Contains("dia_title TextView \"Error\"\ndia_desc TextView \"SERVICE_MISSING\"", Said(d, OnDevice.ToLastIntroPage.Append("tap intro_btn_finish").ToArray()));
            // A different availability code makes the next sign-in end with a not-supported
            // message.
            d.Phone.PlayServices = 9;
            d.Do("menu layout_Signout");
            Assert.Contains("\"This device is not supported\"", d.SignIn());
        }

        [Fact]
        public async Task IdleTimeOrALongAbsenceSignsOutExceptOnTheExemptScreens()
        {
            const string Notice = "Due to inactivity, you have been securely signed out.";
            await using var d = await OnDevice.Start();
            // Wait moves the phone's clock forward, which drives the idle timer.
            void Wait(double minutes)
            {
                d.Phone.AdvanceTime(TimeSpan.FromMinutes(minutes));
                d.Do("wait");
            }
            // Away backgrounds the app and moves the stored background time back by the given
            // minutes before reopening. It does not touch the phone's clock.
            void Away(double minutes)
            {
                d.Do("home");
                Settings.EnteringBackgroundDateTime = DateTime.Now.AddMinutes(-minutes);
                d.Do("open");
            }
            // Before any sign-in, idle time and a long absence leave the login screen as it is,
            // with no dialog at all.
            Wait(11);
            Away(11);
            Assert.Contains(Login, d.Screen);
            Assert.Equal("", Dialogs(d));
            d.SignIn();
            d.GetStarted();
            // A 9-minute absence followed by 9 idle minutes keeps the session. The toolbar tap
            // resets the idle timer, so another 9 minutes stays on Home.
            Away(9);
            Wait(9);
            d.Do("tap toolbar");
            Wait(9);
            Assert.Contains(Home, d.Screen);
            // Two more minutes make 11 since the tap, which signs out with the inactivity notice.
            // The limit therefore lies between 9 and 11 minutes.
            Wait(2);
            Assert.Contains(Notice, Said(d));
            Assert.Contains(Login, d.Screen);
            d.SignIn();
            // An absence of 11 minutes also signs out with the same notice.
            Away(11);
            Assert.Contains(Notice, Said(d));
            Assert.Contains(Login, d.Screen);
        }

        [Fact]
        public async Task AnExpiredSessionLeadsToLogin()
        {
            await using var d = await SignedIn();
            // A zero lifetime makes the session expired on the next server call, which the menu
            // and fab1 taps trigger.
            d.Store.SessionLifetime = TimeSpan.Zero;
            d.Do("tap menu_red", "tap fab1");
            Assert.Contains("Your session token has expired", Said(d));
            Assert.Contains(Login, d.Screen);
            Assert.Empty(d.Phone.Errors);
            // With fingerprint sign-in on, a sign-in by fingerprint after an expiry opens a fresh session.
            d.Store.SessionLifetime = TimeSpan.FromMinutes(30);
            d.SignIn();
            d.Do("menu layout_Settings", "tap listView 3", "check swtEnableBiometrics on", "finger ok", "back", "back");
            // Closes the greeting dialog left after returning to Home.
            Said(d);
            d.Store.SessionLifetime = TimeSpan.Zero;
            // Reopening raises the fingerprint prompt. Cancelling it leaves the expired session to
            // be reported.
            d.Do("home", "open", "finger cancel");
            Assert.Contains("Your session token has expired", Said(d));
            d.Store.SessionLifetime = TimeSpan.FromMinutes(30);
            // With a normal lifetime restored, a fingerprint sign-in opens a new session and lands
            // on Home.
            d.Do("tap biometricsImage", "finger ok");
            Assert.Contains(Home, Said(d));
        }
    }
}

/*
 * Drives registration in two steps, password recovery, the Settings list and fingerprint sign-in
 * through device commands, then checks both the rendered screen text and the stub server's store.
 * Each test opens its own app and server with await using, so both are torn down when the test
 * ends, even on a failed assertion. The helpers below read and close message dialogs and move from
 * the intro to Home. Screen text keeps newlines inside a message as the two characters backslash
 * and n, which is why the expected strings hold "\\n".
 */
using System.Linq;
using System.Threading.Tasks;
using Plugin.Fingerprint;
using Stubs.Server;
using Xunit;

namespace Peldevia.myleave.Tests
{
    public class RegistrationAndSettingsTests
    {
        /// <summary>
        /// Fills registration step one for employee E1002 and submits it. The date goes through the
        /// picker dialog: tap the field, type the date, then tap ok. A message dialog with the
        /// password rules follows, and it must be closed before step two can be driven.
        /// </summary>
        static readonly string[] JohnStepOne = { "tap btnRegister", "type txtLastName Smith", "type txtEmployeeId E1002", "tap txtAccountHireDate", "type date 1990-09-30", "tap ok", "type txtSsnDigits 5678", "tap btnRegister" };

        // The text of the message dialog on the screen, which is then closed with OK.
        static string Message(OnDevice d)
        {
            // Takes the first screen line that starts with "dia_desc ". The NotNull check makes a
            // missing dialog fail the test at this point instead of failing later at the tap.
            var line = d.Screen.Split('\n').FirstOrDefault(l => l.StartsWith("dia_desc "));
            Assert.NotNull(line);
            // The screen is read before this tap, so the text survives the dialog closing.
            d.Do("tap positive_button");
            // Keeps everything from the first double quote and strips the outer quotes. For
            // example, dia_desc TextView "Lastname is required." becomes Lastname is required.
            return line.Substring(line.IndexOf('"')).Trim().Trim('"');
        }

        // Closes a message dialog if one is up (Home may greet with one; it belongs to another area).
        static void Dismiss(OnDevice d)
        {
            // Find gives null when no view with that id is shown. Tapping only in the other case
            // keeps Do from failing on a refused command.
            if (d.Phone.Find("positive_button") != null)
                d.Do("tap positive_button");
        }

        /// <summary>
        /// Only works while the intro is showing, that is, right after a sign-in or a registration
        /// that opens it.
        /// </summary>
        static void ToHome(OnDevice d)
        {
            d.GetStarted();
            Dismiss(d);
        }

        [Fact]
        public async Task RegisterCreatesTheLoginAndSignsIn()
        {
            await using var d = await OnDevice.Start();
            d.Do(JohnStepOne);
            Assert.Equal("\\n- At least 8 characters\\n- At least one letter\\n- At least one digit", Message(d));
            // Dropdown position 2 is the birthplace question, and the store later records it as
            // SecurityQId "3". Turning the biometrics switch on raises the fingerprint prompt
            // checked below.
            d.Do("select RegisterStepTwo_SecurityQuestionsDrpdn 2", "type RegisterStepTwo_SecurityAnswer Boston", "type RegisterStepTwo_Password Welcome123", "type RegisterStepTwo_RePassword Welcome123", "check RegisterStepTwo_swtEnableBiometrics on");
            var s = d.Screen;
            // Because the employee has a work email, step two shows it as a read-only login ID.
            // Contrast the editable field in the next test, where WEmail is removed.
            Assert.Contains("RegisterStepTwo_WorkEmailReadOnly TextView \"john.smith@company.example\"", s);
            Assert.Contains("RegisterStepTwo_SecurityQuestionsDrpdn[2] \"In what city were you born?\" [x]", s);
            Assert.Contains("fingerprint \"MyLeave\" \"Please verify biometrics data\"", s);
            // The prompt must be confirmed before submitting, otherwise the Btn tap would hit the
            // prompt rather than the form.
            d.Do("finger ok", "tap RegisterStepTwo_Btn");
            Assert.StartsWith("screen IntroActivity", d.Screen);
            var user = d.Store.UserByUid("john.smith@company.example");
            // Compares the three stored fields at once as a tuple.
            Assert.Equal(("3", "Boston", "Welcome123"), (user.S("SecurityQId"), user.S("SecurityAnswer"), user.S("Password")));
            ToHome(d);
            Assert.StartsWith("screen RootView", d.Screen);
            d.Do("menu layout_Signout");
            // Signing out lands on the login screen, which offers the fingerprint prompt straight
            // away for the newly registered user. This shows that the switch in step two took
            // effect.
            Assert.Contains("fingerprint \"MyLeave\" \"Use biometrics to log in as John\"", d.Screen);
            d.Do("finger ok");
            Dismiss(d);
            Assert.StartsWith("screen RootView", d.Screen);
        }

        [Fact]
        public async Task RegisterStepOneReportsEachMissingFieldAndServerOutcome()
        {
            await using var d = await OnDevice.Start();
            // The first tap opens step one from the login screen. The second submits the empty
            // form, and each later tap reports the next missing field in order: last name, EE ID,
            // date of birth, SSN digits.
            d.Do("tap btnRegister", "tap btnRegister");
            Assert.Equal("Lastname is required.", Message(d));
            d.Do("type txtLastName Doe", "tap btnRegister");
            Assert.Equal("Please enter the Company EE ID.", Message(d));
            d.Do("type txtEmployeeId E1001", "tap btnRegister");
            Assert.Equal("Please enter valid Date of birth.", Message(d));
            d.Do("tap txtAccountHireDate", "type date 1985-04-12", "tap ok", "tap btnRegister");
            Assert.Equal("Please enter the Last 4 digits of your SSN.", Message(d));
            // SSN digits 9999 match no employee. 1234 matches an employee who already has a login.
            d.Do("type txtSsnDigits 9999", "tap btnRegister");
            Assert.Equal("No employee matches the information entered.", Message(d));
            d.Do("type txtSsnDigits 1234", "tap btnRegister");
            Assert.Equal("User already registered", Message(d));
            // Every field is replaced with the data of an employee who has several accounts, which
            // the server refuses with a pointer to the web portal.
            d.Do("type txtLastName Lee", "type txtEmployeeId E1003", "tap txtAccountHireDate", "type date 1978-01-05", "tap ok", "type txtSsnDigits 4321", "tap btnRegister");
            Assert.Equal("Multiple employee accounts exist.\\nPlease visit https://portal.example/myleave to continue the registration.", Message(d));
            d.Do("tap btnCancel");
            Assert.StartsWith("screen LoginView", d.Screen);
        }

        [Fact]
        public async Task RegisterStepTwoChecksTheLoginIdAndPasswords()
        {
            // Removing WEmail from employee 5002, the one JohnStepOne reaches, makes step two show
            // an editable login-ID field instead of a read-only work email.
            await using var d = await OnDevice.Start(store => store.Employee(5002).Remove("WEmail"));
            d.Do(JohnStepOne);
            // Closes the password-rules dialog; its text is checked elsewhere.
            Message(d);
            d.Do("type RegisterStepTwo_WorkEmail john", "tap RegisterStepTwo_Btn");
            Assert.Equal("Please enter a valid email address for login ID.", Message(d));
            // The check button asks whether the login ID is free. A free address gets a green
            // check mark, and an address already in use gets an exclamation mark.
            d.Do("type RegisterStepTwo_WorkEmail john@company.example", "tap RegisterStepTwo_btnFakeCheckEmail");
            Assert.Contains("RegisterStepTwo_WorkEmail EditText \"john@company.example\" icon green_check_mark", d.Screen);
            d.Do("type RegisterStepTwo_WorkEmail jane.doe@company.example", "tap RegisterStepTwo_btnFakeCheckEmail");
            Assert.Contains("icon exclamation_mark", d.Screen);
            d.Do("network off", "tap RegisterStepTwo_btnFakeCheckEmail");
            Assert.Equal("No network available. Please check your network!", Message(d));
            // After a refusal for lack of network, no busy spinner may be left on the screen.
            Assert.DoesNotContain("activityIndicator", d.Screen);
            d.Do("network on");
            d.Do("type RegisterStepTwo_SecondaryEmail john@", "tap RegisterStepTwo_Btn");
            Assert.Equal("Please enter a valid email address for secondary email.", Message(d));
            // A type command with no text clears the field. With the security answer still empty,
            // the form is refused as a whole.
            d.Do("type RegisterStepTwo_SecondaryEmail", "type RegisterStepTwo_Password Welcome123", "type RegisterStepTwo_RePassword Welcome123", "tap RegisterStepTwo_Btn");
            Assert.Equal("Please check required fields.", Message(d));
            d.Do("type RegisterStepTwo_SecurityAnswer Boston", "type RegisterStepTwo_RePassword Welcome124", "tap RegisterStepTwo_Btn");
            Assert.Equal("Password does not match", Message(d));
            // Short1 has 6 characters, so it matches in both fields yet fails the length rule.
            d.Do("type RegisterStepTwo_Password Short1", "type RegisterStepTwo_RePassword Short1", "tap RegisterStepTwo_Btn");
            Assert.Equal("Your Password must reach a minimum of characters", Message(d));
            d.Do("type RegisterStepTwo_Password Welcome123", "type RegisterStepTwo_RePassword Welcome123", "network off", "tap RegisterStepTwo_Btn");
            Assert.Equal("No network available. Please check your network!", Message(d));
            Assert.DoesNotContain("activityIndicator", d.Screen);
            // The login-ID field still holds the address of an existing user, so the server
            // refuses the registration.
            d.Do("network on", "tap RegisterStepTwo_Btn");
            Assert.Equal("This login ID is already in use.", Message(d));
            d.Do("tap RegisterStepTwo_CancelBtn");
            Assert.StartsWith("screen LoginView", d.Screen);
            // After cancelling, no user record for employee 5002 may exist, which proves that none
            // of the refused attempts created one.
            Assert.Null(d.Store.Data.All("Users").FirstOrDefault(u => u.I("EeErXrefId") == 5002));
        }

        [Fact]
        public async Task RecoverPasswordByAnsweringTheSecurityQuestion()
        {
            await using var d = await OnDevice.Start();
            // A known email brings up that user's security question. The correct answer then gives
            // a final message, clears the loader and sets PasswordResetRequested on store user 1.
            d.Do("tap btnForgotPassword", "type txtRecoveryEmail jane.doe@company.example", "tap btnSearchRecovery");
            Assert.Contains("Question TextView \"What was the name of your first pet?\"", d.Screen);
            d.Do("type Answer Rex", "tap ValidateAnswerBtn");
            var answered = d.Screen;
            Assert.Contains("FinalMsg TextView \"Your password reset request has been successfully processed.", answered);
            Assert.DoesNotContain("isLoader", answered);
            Assert.NotNull(d.Store.User(1)["PasswordResetRequested"]);
            d.Do("tap FinalMsgBtn");
            Assert.StartsWith("screen LoginView", d.Screen);
        }

        [Fact]
        public async Task RecoveryReportsMissingOrUnknownEmailAndAWrongAnswer()
        {
            await using var d = await OnDevice.Start();
            // An empty email is reported in a dialog. An unknown email, by contrast, goes to the
            // FinalMsg screen.
            d.Do("tap btnForgotPassword", "tap btnSearchRecovery");
            Assert.Equal("Please enter your Email Address.", Message(d));
            d.Do("type txtRecoveryEmail nobody@company.example", "tap btnSearchRecovery");
            Assert.Contains("FinalMsg TextView \"No account was found for this email address.\"", d.Screen);
            d.Do("tap FinalMsgBtn", "tap btnForgotPassword", "type txtRecoveryEmail jane.doe@company.example", "tap btnSearchRecovery", "type Answer Tom", "tap ValidateAnswerBtn");
            Assert.Contains("FinalMsg TextView \"The answer does not match our records.\"", d.Screen);
            // A wrong answer must leave the reset flag unset on the server.
            Assert.Null(d.Store.User(1)["PasswordResetRequested"]);
            d.Do("tap FinalMsgBtn", "tap btnForgotPassword", "tap btnCancelRecovery");
            Assert.StartsWith("screen LoginView", d.Screen);
            // Opened with the network gone: each search says so, with no empty message besides.
            d.Do("network off", "tap btnForgotPassword", "tap btnSearchRecovery");
            Assert.Equal("No network available. Please check your network!", Message(d));
            // A second search while still offline gives the same single message and stays on the
            // recovery screen.
            d.Do("tap btnSearchRecovery");
            Assert.Equal("No network available. Please check your network!", Message(d));
            Assert.StartsWith("screen PwdRecoveryActivity", d.Screen);
        }

        [Fact]
        public async Task DrawerSettingsListsTheOptionsAndEachOpensItsScreen()
        {
            await using var d = await OnDevice.Start();
            d.SignIn();
            ToHome(d);
            d.Do("menu layout_Settings");
            // (.|\n)* lets the match span lines, since . alone does not match a newline. The
            // pattern ties the title to the fourth row, index 3.
            Assert.Matches("^screen SettingsActivity \"Settings\"(.|\n)*listView\\[3\\] \"Biometrics Log in\"", d.Screen);
            // Each row index must open its own screen, and back must return to the list before the
            // next row is tapped.
            foreach (var (row, screen) in new[] { (0, "SettingsChangePwdActivity"), (1, "SettingsNotificationsActivity"), (2, "SettingsTimeZoneActivity"), (3, "SettingsBiometricsActivity") })
            {
                d.Do("tap listView " + row);
                Assert.StartsWith("screen " + screen, d.Screen);
                d.Do("back");
            }
            Assert.StartsWith("screen SettingsActivity", d.Screen);
        }

        [Fact]
        public async Task WithoutASensorFingerprintSignInIsNotOffered()
        {
            // The sensor flag is process-wide static state. The finally block puts it back even
            // when an assertion throws, so later tests run with a sensor again.
            CrossFingerprint.Sensor.Available = false;
            try
            {
                await using var d = await OnDevice.Start();
                // Without a sensor, the login screen has no fingerprint image, and Settings stops
                // at row 2 with no Biometrics row.
                Assert.DoesNotContain("biometricsImage", d.Screen);
                d.SignIn();
                ToHome(d);
                d.Do("menu layout_Settings");
                var s = d.Screen;
                Assert.Contains("listView[2] \"Time Zone\"", s);
                Assert.DoesNotContain("listView[3]", s);
            }
            finally
            {
                CrossFingerprint.Sensor.Available = true;
            }
        }

        [Fact]
        public async Task FingerprintSignInIsTurnedOnAndOffInSettings()
        {
            await using var d = await OnDevice.Start();
            // Before the feature is turned on, tapping the image only points the user to Settings.
            d.Do("tap biometricsImage");
            Assert.Equal("Please enable Biometrics Log in feature in Settings.", Message(d));
            d.SignIn();
            ToHome(d);
            d.Do("menu layout_Settings", "tap listView 3", "check swtEnableBiometrics on");
            Assert.Contains("fingerprint \"MyLeave\" \"Verify biometrics data to be used with Jane\"", d.Screen);
            // A failed scan leaves the switch off and shows a mismatch toast.
            d.Do("finger fail");
            var s = d.Screen;
            Assert.Contains("swtEnableBiometrics SwitchCompat \"Fingerprint sign-in\" [ ]", s);
            Assert.Contains("toast \"Biometrics data don't match.\"", s);
            // This time the scan succeeds, and the two backs return to Home, where a greeting
            // dialog may appear.
            d.Do("check swtEnableBiometrics on", "finger ok", "back", "back");
            Dismiss(d);
            d.Do("menu layout_Signout");
            Assert.Contains("fingerprint \"MyLeave\" \"Use biometrics to log in as Jane\"", d.Screen);
            // At the login prompt a failed scan only toasts. Tapping the image then asks again,
            // and a good scan signs in.
            d.Do("finger fail");
            Assert.Contains("toast \"Authentication failed.\"", d.Screen);
            d.Do("tap biometricsImage", "finger ok");
            Dismiss(d);
            d.Do("menu layout_Settings", "tap listView 3");
            Assert.Contains("swtEnableBiometrics SwitchCompat \"Fingerprint sign-in\" [x]", d.Screen);
            // With the switch turned off, signing out shows no prompt, and tapping the image again
            // gives the enable-in-Settings message.
            d.Do("check swtEnableBiometrics off", "back", "back");
            Dismiss(d);
            d.Do("menu layout_Signout", "tap biometricsImage");
            Assert.Equal("Please enable Biometrics Log in feature in Settings.", Message(d));
            // The leading newline anchors the match to the start of a screen line, so only a
            // prompt line counts.
            Assert.DoesNotContain("\nfingerprint ", d.Screen);
        }
    }
}

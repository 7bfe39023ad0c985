/*
 * Checks the start-up version gate, starting without a network, sign-in validation, showing the
 * intro only once, the Home contents that dynamic settings allow, both sign-out paths and the
 * privacy link. WithMinimum seeds the store's minimum version and its action before the app
 * starts, so the check at start-up sees them. Each await using block gets a fresh process and
 * server.
 */
using System.Threading.Tasks;
using Cheesebaron.MvxPlugins.Connectivity;
using Peldevia.myleave.SharedLib;
using Xunit;

namespace Peldevia.myleave.Tests
{
    // The start and sign-in jobs, on the device as the start example runs them (app version 1.0).
    public class StartAndSignInTests
    {
        const string Login = "screen LoginView", Home = "screen RootView", Intro = "screen IntroActivity";

        /// <summary>
        /// The arrange callback runs before the phone starts the app, and the action defaults to
        /// "1".
        /// </summary>
        static Task<OnDevice> WithMinimum(string version, string action = "1") => OnDevice.Start(s =>
        {
            s.Data["VersionControl"]["ANDROID_MINIMUM_VERSION"] = version;
            s.Data["VersionControl"]["ANDROID_MINIMUM_VERSION_ACTION"] = action;
        });

        [Fact]
        public async Task VersionCheckOpensLoginOrTheVersionScreen()
        {
            // Against app version 1.0, "1.0" and "1.0.0" count as equal and open login. "1.0.1"
            // and "1.1" count as newer and open the outdated screen.
            await using (var d = await WithMinimum("1.0"))
                Assert.Contains(Login, d.Screen);
            await using (var d = await WithMinimum("1.0.0"))
                Assert.Contains(Login, d.Screen);
            await using (var d = await WithMinimum("1.0.1"))
                Assert.Contains("CheckVersionHeaderText TextView \"Version Outdated\"", d.Screen);
            await using (var d = await WithMinimum("1.1"))
            {
                Assert.Contains("CheckVersionHeaderText TextView \"Version Outdated\"\nCheckVersionMessage TextView \"There are critical updates in MyLeave App. Please download the latest version.\"\nCheckVersionBtn Button \"Download Update\"", d.Screen);
                // Both links open in order, and the screen lists each browser opening.
                d.Do("tap CheckVersionBtn", "tap PrivacyPolicyLabel");
                Assert.Contains("browser https://play.google.com/store/apps/details?id=com.Peldevia.MyLeave&hl=en_US\nbrowser https://policy.example/archives/privacy-policy/", d.Screen);
            }
            // Action "2" switches to the unavailable screen, whose button opens the web portal.
            await using (var d = await WithMinimum("2.0", "2"))
            {
                Assert.Contains("\"Temporarily Unavailable\"\nCheckVersionMessage TextView \"The application is currently unavailable. Please access MyLeave web portal until further notice.\"\nCheckVersionBtn Button \"Go to MyLeave Web\"", d.Screen);
                d.Do("tap CheckVersionBtn");
                Assert.Contains("browser https://webportal.example/myleave", d.Screen);
            }
            // An action that is not handled leaves all three texts empty, and the button opens
            // nothing.
            await using (var d = await WithMinimum("2.0", "7"))
            {
                Assert.Contains("CheckVersionHeaderText TextView \"\"\nCheckVersionMessage TextView \"\"\nCheckVersionBtn Button \"\"", d.Screen);
                d.Do("tap CheckVersionBtn");
                Assert.DoesNotContain("browser", d.Screen);
            }
        }

        [Fact]
        public async Task StartWithTheNetworkOffOpensLogin()
        {
            await using var d = await OnDevice.Start(s =>
            {
                s.Data["VersionControl"]["ANDROID_MINIMUM_VERSION"] = "2.0";
                // FreshProcess has already set the connection on, so setting it off here makes the
                // app start offline. Login opens even though minimum version 2.0 would otherwise
                // block it.
                MachineConnectivity.Connected = false;
            });
            Assert.Contains(Login, d.Screen);
            Assert.Contains("dia_desc TextView \"No network available. Please check your network!\"", d.SignIn());
        }

        [Fact]
        public async Task SignInOpensTheIntroOnceThenHome()
        {
            await using var d = await OnDevice.Start();
            var first = d.SignIn();
            // The intro has four pages, and the finish button shows only on the last one.
            Assert.Contains(Intro + "\nintro_viewPager ViewPager page 1/4\n- TextView \"Request leave from your phone\"", first);
            Assert.DoesNotContain("intro_btn_finish", first);
            d.Do(OnDevice.ToLastIntroPage);
            Assert.Matches("page 4/4(.|\n)*intro_btn_finish Button \"Get Started\"", d.Screen);
            d.Do("tap intro_btn_finish");
            Assert.Contains(Home, d.Screen);
            d.Do("menu layout_Signout");
            // A second sign-in in the same process takes the settings it cached at the first.
            lock (d.Store)
                d.Store.Client(100)["DynamicSettings"]["COMMUNICATION"] = "false";
            // The second sign-in skips the intro and still shows Communication, because the app
            // reuses the settings cached at the first sign-in.
            Assert.Contains(Home, d.SignIn());
            d.Do("menu home");
            Assert.Contains("layout_Communication", d.Screen);
        }

        [Fact]
        public async Task SignInChecksTheFieldsAndShowsTheServersRefusal()
        {
            await using var d = await OnDevice.Start();
            // Refusal captures the screen before the dialog closes, so the returned text includes
            // the message.
            string Refusal(string user, string password)
            {
                d.Do("type txtLoginId " + user, "type txtPassword " + password, "tap btnLogin");
                var screen = d.Screen;
                d.Do("tap positive_button");
                return screen;
            }
            Assert.Contains("dia_desc TextView \"Please enter your Login ID.\"", Refusal("", "x"));
            Assert.Contains("dia_desc TextView \"Please enter your Password.\"", Refusal(OnDevice.Jane, ""));
            // A wrong password is refused by the server, which the app shows with an Error title.
            Assert.Contains("dia_title TextView \"Error\"\ndia_desc TextView \"Invalid Login ID or Password.\"", Refusal(OnDevice.Jane, "wrong"));
            Assert.Contains(Login, d.Screen);
        }

        [Fact]
        public async Task HomeShowsTheUserTheDrawerAndTheTabsTheSettingsAllow()
        {
            await using (var d = await OnDevice.Start())
            {
                d.SignIn();
                d.GetStarted();
                d.Do("menu home");
                var screen = d.Screen;
                // By default the first tab is selected, both fabs are shown, and the drawer holds
                // Communication and Employee Information under the user's initials, name and job
                // title.
                Assert.Contains("sliding_tabs[0] \"Absence History\" [x]\nsliding_tabs[1] \"Awaiting Review\"", screen);
                Assert.Contains("menu_red FloatingActionMenu closed\nfab1 FloatingActionButton\nfab2 FloatingActionButton", screen);
                Assert.Contains("layout_Communication MenuItem \"Communication\"", screen);
                Assert.Contains("layout_Account_Info MenuItem \"Employee Information\"", screen);
                Assert.Contains("profileInitial TextView \"JD\"\nprofileName TextView \"Jane Doe\"\nprofileJobTitle TextView \"Benefits Analyst\"", screen);
                d.Do("tap sliding_tabs 1");
                Assert.Contains("listView[0] \"Personal\"", d.Screen);
            }
            await using (var d = await OnDevice.Start(s =>
            {
                // These settings hide fab2 and the two drawer items. Docs stays, which shows that
                // only the named items depend on them.
                var settings = s.Client(100)["DynamicSettings"];
                settings["EMPLOYEE_INFO"] = false;
                settings["COMMUNICATION"] = "false";
                settings["EXTEND_ENABLED"] = "NONE";
            }))
            {
                d.SignIn();
                d.GetStarted();
                d.Do("menu home");
                var screen = d.Screen;
                Assert.Contains("fab1 FloatingActionButton", screen);
                Assert.DoesNotContain("fab2", screen);
                Assert.Contains("layout_Docs", screen);
                Assert.DoesNotContain("layout_Communication", screen);
                Assert.DoesNotContain("layout_Account_Info", screen);
            }
        }

        [Fact]
        public async Task SignOutFromTheDrawerOrBackEndsTheSession()
        {
            await using var d = await OnDevice.Start();
            d.SignIn();
            d.GetStarted();
            // The first path signs out from the drawer. The second presses back, cancels at the
            // dialog, presses back again and confirms with yes.
            foreach (var how in new[] { new[] { "menu layout_Signout" }, new[] { "back", "tap Cancel", "back", "tap yes" } })
            {
                // The session ID must exist on the server before signing out and be gone
                // afterwards. The next sign-in goes straight to Home, because the intro was
                // already seen.
                var sid = Settings.oSession.SID;
                lock (d.Store)
                    Assert.NotNull(d.Store.SessionUser(sid));
                d.Do(how);
                Assert.Contains(Login, d.Screen);
                lock (d.Store)
                    Assert.Null(d.Store.SessionUser(sid));
                Assert.Contains(Home, d.SignIn());
            }
        }

        [Fact]
        public async Task PrivacyPolicyOpensItsAddress()
        {
            await using var d = await OnDevice.Start();
            // The link on the login screen opens the privacy policy address in the browser.
            d.Do("tap privacyPolicyLabel");
            Assert.Contains("browser https://www.company.example/archives/privacy-policy/", d.Screen);
        }
    }
}

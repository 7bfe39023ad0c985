using Peldevia.myleave.SharedLib;
using Peldevia.myleave.SharedLib.Functions;
using Peldevia.myleave.SharedLib.ViewModels;
using Xamarin.Essentials;
using Xunit;

namespace Peldevia.myleave.Tests
{
    public class SharedLibRulesTests
    {
        [Theory]
        [InlineData("1.5", "1", true, 0, "")]
        [InlineData("2.1", "1", false, 1, "Download Update")]
        [InlineData("2.1", "2", false, 2, "Go to MyLeave Web")]
        [InlineData("2.1", "7", false, 7, "")]
        public void VersionCheckComparesTheAppWithTheServerMinimum(string minimum, string action, bool met, int command, string button)
        {
            HeadlessSetup.Start();
            Settings.ANDROID_APP_VERSION = "2.0";
            var data = new CheckVersionViewModel().CheckVersionAndAssignData(new VersionControlDTO { ANDROID_MINIMUM_VERSION = minimum, ANDROID_MINIMUM_VERSION_ACTION = action });
            Assert.Equal(met, data.IsMinimumVersionMet);
            Assert.Equal(command, data.CheckVersionCommand);
            Assert.Equal(button, data.CheckVersionButtonLabel);
            Assert.Equal(minimum, Settings.ANDROID_MINIMUM_VERSION);
        }

        [Fact]
        public void StoredCredentialsAreEncryptedWithAKeptKey()
        {
            var secret = functions.Encrypt("P@ssw0rd!");
            Assert.NotEqual(secret, functions.Encrypt("P@ssw0rd!"));
            Assert.DoesNotContain("P@ssw0rd", secret);
            Assert.Equal("P@ssw0rd!", functions.Decrypt(secret));
            SecureStorage.RemoveAll();
            string withNewKey = null;
            try { withNewKey = functions.Decrypt(secret); } catch (System.Security.Cryptography.CryptographicException) { }
            Assert.NotEqual("P@ssw0rd!", withNewKey);
        }

        [Fact]
        public void EmailAndHtmlRules()
        {
            Assert.True(functions.IsValidEmail("jane.doe@corp.example"));
            Assert.False(functions.IsValidEmail("jane.doe@corp"));
            Assert.False(functions.IsValidEmail("jane doe@corp.example"));
            Assert.Equal("Hello\nA & B", functions.ReplaceHTMLWithText("<b>Hello</b><br/>A &amp; B"));
        }
    }
}

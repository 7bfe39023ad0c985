using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Peldevia.myleave.SharedLib;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Services;
using Stubs.Server;
using Xunit;

namespace Peldevia.myleave.Tests
{
    public class BackendTests
    {
        [Fact]
        public async Task SignInChecksThePassword()
        {
            await using var b = await Backend.Start();
            var refused = await b.SignIn(Backend.Jane, "Leave2023!");
            Assert.False(refused.bValidLogin);
            Assert.Equal("Invalid Login ID or Password.", refused.sErrMsg);
            var session = await b.SignIn();
            Assert.True(session.bValidLogin);
            Assert.Equal("Jane", session.Session.UserFirstName);
            Assert.Equal("5001", session.Session.Ee_Er_XrefId);
        }

        [Fact]
        public async Task RegistrationReportsNotFoundAlreadyRegisteredAndMoreThanOne()
        {
            await using var b = await Backend.Start();
            var none = await b.Verify("Smith", "E1002", "09/30/1990", "0000");
            Assert.False(none.IsValidUser);
            Assert.Equal("No employee matches the information entered.", none.Msg);
            Assert.True((await b.Verify("Doe", "E1001", "04/12/1985", "1234")).IsAlreadyRegistered);
            Assert.Equal("5003,5004", (await b.Verify("Lee", "E1003", "01/05/1978", "4321")).MultiEEXID);
        }

        [Fact]
        public async Task RegisteredEmployeeSignsInWithTheNewLogin()
        {
            await using var b = await Backend.Start();
            var found = await b.Verify("smith", "E1002", "09/30/1990", "5678");
            Assert.True(found.IsValidUser && !found.IsAlreadyRegistered);
            var user = new SecureUser { EmailAddress = found.WorkEmail, SecurityQId = 3, SecurityAnswer = "Boston", PWD = "short", EeId = found.EmployeeId, EeErXrefId = found.SingleEEXID, CfgClientId = found.CfgClientId, ErId = found.ErId };
            Assert.False((await b.Api.SaveUser(user)).bValidLogin);
            user.PWD = "Welcome123";
            var session = await b.Api.SaveUser(user);
            Assert.True(session.bValidLogin);
            Assert.Equal("Technician", (await b.Api.GetEmployeeAddress(new RequestionEmployeeAddress { UserId = session.Session.UsersId })).JobTitle);
            Assert.True((await b.SignIn("john.smith@company.example", "Welcome123")).bValidLogin);
            Assert.True((await b.Verify("Smith", "E1002", "1990-09-30", "5678")).IsAlreadyRegistered);
        }

        [Fact]
        public async Task SavedLeaveIsAwaitingReviewAndCountsAgainstTheBalance()
        {
            await using var b = await Backend.Start();
            var s = (await b.SignIn()).Session;
            var balance = new RequestAccountBalance { UserId = s.UsersId, vlEeXId = s.Ee_Er_XrefId, CfgClientId = s.CfgClientId, Sub_ErId = s.Sub_ErId };
            var fml = (await b.Api.GetAccountBalance(balance)).First();
            Assert.Equal((480d, 44d, 0d), (fml.m_COMP_AB_COL_MAXTIME, fml.m_COMP_AB_COL_USEDTIME, fml.m_COMP_AB_COL_PENDTIME));
            var leave = new LeaveRequestItem { AccountTypeId = 31, CertReasonId = 25857, CertRelationId = 26113, ReqBegDate = DateTime.Today.AddDays(30), ReqEndDate = DateTime.Today.AddDays(28), DurationHours = 24, UserId = s.UsersId, EeErXrefId = s.Ee_Er_XrefId };
            Assert.Equal("The end date is before the begin date.", (await b.Api.SaveLeave(leave)).Msg);
            leave.ReqEndDate = DateTime.Today.AddDays(32);
            Assert.True((await b.Api.SaveLeave(leave)).IsSuccessful);
            var inbound = await b.Api.GetListInbounds(new RequestListInBoundItem { UserId = s.UsersId, hxv_Ee_Er_XrefId = s.Ee_Er_XrefId, hxv_dBegDate = DateTime.Now.AddDays(-180) });
            var item = Assert.Single(inbound, i => i.AccountTypeId == 31);
            Assert.Equal((leave.ReqBegDate, leave.ReqEndDate, 24m, "Serious Health Condition"), (item.ReqBegDate.Value, item.ReqEndDate.Value, item.ReqDurationHours.Value, item.CertReasonDESC));
            Assert.Equal(24d, (await b.Api.GetAccountBalance(balance)).First().m_COMP_AB_COL_PENDTIME);
        }

        [Fact]
        public async Task AnExpiredSessionSetsTheFlag()
        {
            await using var b = await Backend.Start();
            await b.SignIn();
            Assert.NotNull(await b.Api.GetStaticSettings(new StaticSettingsRequest { UserId = 1 }));
            Assert.False(Settings.IsSessionExpired);
            b.Store.SessionLifetime = TimeSpan.Zero;
            Assert.Null(await b.Api.GetStaticSettings(new StaticSettingsRequest { UserId = 1 }));
            Assert.True(Settings.IsSessionExpired);
        }

        [Fact]
        public async Task LogoutEndsTheSession()
        {
            await using var b = await Backend.Start();
            await b.Api.Logout((await b.SignIn()).Session.UsersId);
            Assert.False(Settings.IsSessionExpired);
            Assert.Null(await b.Api.GetDynamicSettings(new DynamicSettingsRequest { UserId = 1 }));
            Assert.True(Settings.IsSessionExpired);
        }

        [Fact]
        public async Task RecoveryChecksTheSecurityAnswer()
        {
            await using var b = await Backend.Start();
            Assert.False((await b.Api.GetUserSecurtyQuestion(new UserPasswordRecoveryQuestion { Email = "nobody@company.example" })).IsbValidUID);
            var state = await b.Api.GetUserSecurtyQuestion(new UserPasswordRecoveryQuestion { Email = Backend.Jane });
            Assert.Equal("What was the name of your first pet?", state.Question);
            var wrong = await b.Api.VerifyUserAnswerSecurityQuestion(new UserPasswordRecoveryAnswer { UserId = state.UserId, Answer = "Tom" });
            Assert.Equal((false, "The answer does not match our records."), (wrong.IsValidAnswer, wrong.ErrorMessage));
            Assert.True((await b.Api.VerifyUserAnswerSecurityQuestion(new UserPasswordRecoveryAnswer { UserId = state.UserId, Answer = " rex" })).IsValidAnswer);
        }

        [Fact]
        public async Task SettingsAreKept()
        {
            await using var b = await Backend.Start();
            await b.SignIn();
            Assert.False((await b.Api.UpdatePassword(new UpdatePasswordRequest { UserId = 1, OldPassword = "nope", NewPassword = "Better2025" })).IsSuccessful);
            Assert.True((await b.Api.UpdatePassword(new UpdatePasswordRequest { UserId = 1, OldPassword = Backend.JanePassword, NewPassword = "Better2025" })).IsSuccessful);
            Assert.True((await b.Api.UpdateTimeZoneOffset(new TimeZoneOffsetRequest { UserId = 1, TimeZoneOffset = -8 })).IsSuccessful);
            Assert.True((await b.Api.SetPreferenceNotification(new RequestPreferences { UserId = 1, Preference = "WORK,USER2" })).IsSuccessful);
            Assert.False((await b.Api.SendFeedback(new UserFeedback { UserId = 1, Message = " " })).IsSuccessful);
            Assert.True((await b.Api.SendFeedback(new UserFeedback { UserId = 1, Message = "Works well" })).IsSuccessful);
            Assert.False((await b.SignIn()).bValidLogin);
            Assert.Equal(-8, (await b.SignIn(Backend.Jane, "Better2025")).Session.TimeZoneOffset);
            Assert.Equal("WORK,USER2", (await b.Api.GetPreferenceNotification(new RequestPreferences { UserId = 1 })).Preference);
            Assert.Equal("Works well", b.Store.Data["Feedback"][0].S("Message"));
        }

        [Fact]
        public async Task DocumentsAreUploadedPerUserAndInboxDocumentsServed()
        {
            await using var b = await Backend.Start();
            var s = await b.SignIn();
            await b.Api.UploadFileServer(new[] { new FilePreview { FileName = "sick-note.txt", FileBinary = System.Text.Encoding.UTF8.GetBytes("Doctor's note") } }.ToList(), "https://api.leaveportal.example/LeaveAPI/api/v1/docs/upload?Ee_Er_xrefid=5001&clientid=100&Erid=200&UserId=1", "Documents_Upload");
            Assert.Equal("Doctor's note", System.Text.Encoding.UTF8.GetString(Assert.Single(b.Store.Uploads[1]).Bytes));
            Assert.True(await b.Api.CheckInboxItem(new InboxDocRequest { CQID = 8001, UsersID = 1 }));
            Assert.False(await b.Api.CheckInboxItem(new InboxDocRequest { CQID = 8002, UsersID = 1 }));
            using var http = new HttpClient();
            http.DefaultRequestHeaders.Add("SID", s.SID);
            var doc = await http.GetStringAsync(Settings.ApiAddress("https://docs-server.example/DocumentApi/api/v1/communication/getDocument?CQID=8001&UserId=1"));
            Assert.StartsWith("%PDF", doc);
            Assert.Contains("not available", await http.GetStringAsync(Settings.ApiAddress("https://docs-server.example/DocumentApi/api/v1/communication/NotAvailable")));
        }
    }
}

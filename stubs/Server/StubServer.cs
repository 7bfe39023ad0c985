// Stand-in for the MyLeave back end and its document server: every endpoint the app calls, on 127.0.0.1,
// over the in-memory Store. Sessions travel in the SID header; a call without a live session answers 401.
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Stubs.Server
{
    public class Call
    {
        public HttpContext Http;
        public JsonObject Args, User, Employee, Client, Employer;

        public string A(string key) => Args.S(key);

        public int I(string key) => Args.I(key);
    }

    public static class StubServer
    {
        const string S = "/ServiceAPI/api/v1/", P = "/api/v1/", D = "/DocumentApi/api/v1/";
        const string NotAvailable = "<html><body><h3>Document not available</h3><p>This document is not available. Please try again later.</p></body></html>";

        public static async Task Main(string[] args)
        {
            var app = Build(args, null);
            await app.StartAsync();
            Console.WriteLine("MyLeave stub server listening on " + string.Join(", ", app.Urls));
            await app.WaitForShutdownAsync();
        }

        // Starts the server in this process; port 0 takes a free port (app.Urls holds the address).
        public static async Task<WebApplication> StartAsync(int port = 0)
        {
            var app = Build(new string[0], port);
            await app.StartAsync();
            return app;
        }

        static WebApplication Build(string[] args, int? port)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            if (port != null || builder.Configuration["urls"] == null)
                builder.WebHost.UseUrls("http://127.0.0.1:" + (port ?? 5080));
            var s = new Store(Path.Combine(AppContext.BaseDirectory, "seed.json"), TimeSpan.FromMinutes(builder.Configuration.GetValue("SessionMinutes", 30.0)));
            builder.Services.AddSingleton(s);
            var app = builder.Build();

            void Map(bool auth, Func<Call, object> f, params string[] paths)
            {
                foreach (var path in paths)
                    app.MapMethods(path, new[] { "GET", "POST" }, async (HttpContext h) =>
                    {
                        var args = (h.Request.HasJsonContentType() ? await JsonNode.ParseAsync(h.Request.Body) as JsonObject : null) ?? new JsonObject();
                        if (h.Request.HasFormContentType)
                            await h.Request.ReadFormAsync();
                        foreach (var q in h.Request.Query)
                            args[q.Key] ??= q.Value.ToString();
                        lock (s)
                        {
                            var u = s.SessionUser(h.Request.Headers["SID"]);
                            if (auth && u == null)
                                return Results.StatusCode(401);
                            var e = u == null ? null : s.Employee(u.I("EeErXrefId"));
                            var r = f(new Call { Http = h, Args = args, User = u, Employee = e, Client = s.Client(e.I("CfgClientId")), Employer = s.Employer(e.I("ErId")) });
                            return r as IResult ?? Results.Text(JsonSerializer.Serialize(r), "application/json");
                        }
                    });
            }

            // Open to everyone: version check, sign-in, registration, password recovery.
            Map(false, c => s.Data["VersionControl"], S + "settings/versionControl");
            Map(false, c => s.Login(c.A("UserName"), c.A("Password")), S + "user/login", S + "user/loginByBiometrics");
            Map(false, c => new { PwdPolicies = s.Client(c.I("CfgClientId"))?["PwdPolicies"] ?? new JsonArray() }, S + "user/getSecurityPolicy");
            Map(false, c => s.UserByUid(c.A("UID")) == null ? Store.Result(true, "This login ID is available.") : Store.Result(false, "This login ID is already in use."), S + "user/verifyUserNameAvailability");
            Map(false, c => s.Verify(c.A("LastName"), c.A("CompanyEEId"), c.A("DOB"), c.A("Last4SSN")), P + "Auth/RegisterWithLastName");
            Map(false, c => s.Verify(c.A("LastName"), c.A("EeId"), c.A("DateOfBirth"), c.A("sdigits")).Pick("clientId=CfgClientId Erid=ErId Ee_er_xrefid=SingleEEXID EEXID=MultiEEXID IsValidUser IsAlreadyRegistered Msg WorkEmail EmployeeId CompanyEeId=CompanyEEId Dob=DOB SocialLastFour=Last4SSN Zip IsSupervisor IsClientSSOOnly IsMyLeaveEnabled IsEEEnabled=IsEmployeeEnabled IsSupEnabled=IsSupervisorEnabled HasWorkEmail"), S + "user/register");
            Map(false, c => s.SaveUser(c.Args), S + "user/SaveUser");
            Map(false, c => s.Data["SecurityQuestions"], S + "user/getsecuritequestions");
            Map(false, c => s.Question(c.A("email")), S + "user/GetUserSecurityQuestion");
            Map(false, c => s.Answer(c.I("UserId"), c.A("answer")), S + "user/VerifyUserSecurityQuestionAnswer");
            Map(false, c =>
            {
                var u = s.UserByUid(c.A("UID"));
                return u == null ? Store.Result(false, "No account uses this login ID.") : Store.Set(u, "Code", Random.Shared.Next(100000, 1000000).ToString(), "A new verification code has been sent.");
            }, S + "user/GetNewVerificationCode");
            Map(false, c => Results.Content(NotAvailable, "text/html"), S + "communication/NotAvailable", D + "communication/NotAvailable");

            // Signed in: the session's user and employee.
            Map(true, c =>
            {
                s.End(c.Http.Request.Headers["SID"]);
                return new { };
            }, S + "user/logout");
            Map(true, c => (string)(c.User["Code"] ??= Random.Shared.Next(100000, 1000000).ToString()), S + "user/GetRegistrationCode");
            Map(true, c => Store.Result(c.User.S("Code") == c.A("sVerificationCode"), c.User.S("Code") == c.A("sVerificationCode") ? "The code is verified." : "The code is not valid."), S + "user/VerifyLoginCode");
            Map(true, c => s.Data["StaticSettings"], S + "settings/StaticSettings");
            Map(true, c => c.Employer["DynamicSettings"] ?? c.Client["DynamicSettings"], S + "settings/DynamicSettings");
            Map(true, c => Store.Set(c.User, "TimeZoneOffset", c.I("TimeZoneOffset"), "Time zone saved."), S + "settings/changeTimeZoneOffset");
            Map(true, c => c.User.S("Password") != c.A("OldPassword") ? Store.Result(false, "The current password is not correct.")
                : Store.Weak(c.A("NewPassword")) ? Store.Result(false, "The new password does not meet the password policy.")
                : Store.Set(c.User, "Password", c.A("NewPassword"), "Password changed."), S + "settings/changePassword");
            Map(true, c =>
            {
                if (s.Data["SecurityQuestions"][c.A("g_SecurityQ") ?? ""] == null || string.IsNullOrWhiteSpace(c.A("NewSecurityA")))
                    return Store.Result(false, "Please choose a security question and enter its answer.");
                c.User["SecurityQId"] = c.I("g_SecurityQ");
                return Store.Set(c.User, "SecurityAnswer", c.A("NewSecurityA"), "Security question changed.");
            }, S + "settings/ChangeSecurityQuestionClause");
            Map(true, c => s.UserByUid(c.A("g_hdNewLoginID")) != null ? Store.Result(false, "This login ID is already in use.") : Store.Set(c.User, "UID", c.A("g_hdNewLoginID"), "Login ID changed."), S + "settings/ChangeLoginIDClause");
            Map(true, c => Store.Set(c.User, "SecondaryEmail", c.A("g_SecondaryEmail"), "Secondary email changed."), S + "settings/ChangeSecondaryEmailAddress");
            Map(true, c =>
            {
                if (!string.IsNullOrEmpty(c.A("PWD")) && Store.Weak(c.A("PWD")))
                    return Store.Result(false, "The password does not meet the password policy.");
                foreach (var (key, from) in new[] { ("Password", "PWD"), ("SecondaryEmail", "SecondaryEmailAddress"), ("SecurityQId", "SecurityQId"), ("SecurityAnswer", "SecurityAnswer") })
                    if (!string.IsNullOrEmpty(c.A(from)) && c.A(from) != "0")
                        c.User[key] = c.A(from);
                return Store.Result(true, "Account updated.");
            }, S + "user/updateUser");
            Map(true, c => s.Employee(c.I("EE_ER_XREFID")).Pick("EeErXrefId EeId ErId EELastName EEFirstName CompanyEeId HireDate WEmail JobTitle IsSupervisor HrsWorkedPast12Mo HrsWorkedPastForState SupEmail HRRepEmail OtherRepEmail CreateDate UpdateDate"), S + "Employee");
            Map(true, c => c.Employee.Pick("H_Address1 H_Address2 H_City H_State H_Zip P_Email1 P_Email2 H_Phone JobTitle"), S + "Employee/Address");
            Map(true, c => c.Employer.A("WorkSchedules"), S + "Employee/LkupWorkSchedule");
            Map(true, c => c.Employee["WorkSchedule"], S + "Employee/WorkSchedule");
            Map(true, c => new { PersonalEmail = c.Employee.S("P_Email1"), UserEmail = c.User.S("UID"), WorkEmail = c.Employee.S("WEmail"), UserSecondaryEmail = c.User.S("SecondaryEmail") }, S + "user/GetContacts");
            Map(true, c => c.Employee.Pick("HireDate UpdateDate CreateDate HrsWorkedPast12Mo HrsWorkedPastForState"), S + "user/GetEmployeeInfo");
            Map(true, c => Store.Balances(c.Employee), S + "user/GetAccountBalance");
            Map(true, c => s.Data["LeaveRelations"], S + "leave/getLeaveRelation");
            Map(true, c => s.Data["LeaveReasons"], S + "leave/getLeaveReason");
            Map(true, c => s.Data["LeaveReasonRelations"], S + "leave/getLeaveReasonRelation");
            Map(true, c => c.Employee.All("Inbound").Where(i => !(i.T("ReqBegDate") > DateTime.MinValue && i.T("ReqBegDate") < c.Args.T("hxv_dBegDate"))).ToList(), S + "leave/getLeaveInbound");
            Map(true, c => Store.History(c.Employee).Where(x => !(c.Args.B("m_bFilterCancelledLvDates") && x.S("HXLeaveDates_StatusDesc") == "Canceled")
                && !(c.Args.B("m_bFilterSpecificPeriod") && (x.T("HXLeaveClaim_EndDate") < c.Args.T("m_dFilterSpecificPeriod_BeginDate") || x.T("HXLeaveClaim_BeginDate") > c.Args.T("m_dFilterSpecificPeriod_EndDate")))).ToList(), S + "leave/getLeaveHistory");
            Map(true, c => s.SaveLeave(c.User, c.Employee, c.Args), S + "leave/SaveLeave");
            Map(true, c => new { Preference = c.User.S("Preference") ?? "", IsMobilPreference = false }, S + "notification/GetPreferenceNotification");
            Map(true, c => Store.Set(c.User, "Preference", c.A("Preference") ?? "", "Notification preferences saved."), S + "notification/UpdateNotificationPreference");
            Map(true, c =>
            {
                var devices = c.User.A("Devices");
                var old = devices.FirstOrDefault(d => Json.Same(d.S("DeviceId"), c.A("DeviceId")));
                if (c.Http.Request.Path.Value.EndsWith("RegisterDevice"))
                {
                    devices.Remove(old);
                    devices.Add(c.Args.DeepClone());
                    return Store.Result(true, "Device registered.");
                }
                if (old == null)
                    return Store.Result(false, "This device is not registered.");
                return c.Http.Request.Path.Value.EndsWith("RevokeToken") ? Store.Set(old.AsObject(), "ActiveFlag", 0, "Device token revoked.") : Store.Set(old.AsObject(), "Token", c.A("Token"), "Device updated.");
            }, S + "notification/RegisterDevice", S + "notification/UpdateRegisteredDevice", S + "notification/RevokeToken");
            Map(true, c =>
            {
                if (string.IsNullOrWhiteSpace(c.A("Message")))
                    return Store.Result(false, "Please enter your feedback comments.");
                s.Data.A("Feedback").Add(new JsonObject { ["UserId"] = c.User.I("UsersId"), ["UserName"] = c.A("UserName"), ["Message"] = c.A("Message"), ["Date"] = DateTime.Now.ToString("s") });
                return Store.Result(true, "Feedback sent.");
            }, S + "settings/feedback");
            Map(true, c => c.Client.Pick("MaxFileSize"), S + "docs/uploadconfig");
            Map(true, c =>
            {
                var files = s.Uploads.TryGetValue(c.User.I("UsersId"), out var list) ? list : s.Uploads[c.User.I("UsersId")] = new List<(string Name, byte[] Bytes)>();
                foreach (var f in c.Http.Request.Form.Files)
                {
                    using var m = new MemoryStream();
                    f.CopyTo(m);
                    files.Add((f.FileName, m.ToArray()));
                }
                return Store.Result(c.Http.Request.Form.Files.Count > 0, c.Http.Request.Form.Files.Count + " file(s) uploaded.");
            }, "/LeaveAPI/api/v1/docs/upload", S + "docs/upload");
            Map(true, c => c.Employee.All("Inbox").Select(i =>
            {
                var o = i.DeepClone().AsObject();
                o.Remove("Document");
                return o;
            }).ToList(), S + "communication/getinbox");
            Map(true, c =>
            {
                var item = c.Employee.All("Inbox").FirstOrDefault(i => i.I("CommQueueId") == c.I("CQID"));
                if (item != null)
                    item["OpenDate"] ??= DateTime.Now.ToString("s");
                return item?["Document"] != null;
            }, S + "communication/CheckDocument");
            Map(true, c =>
            {
                var doc = c.Employee.All("Inbox").FirstOrDefault(i => i.I("CommQueueId") == c.I("CQID")).S("Document");
                return doc == null ? Results.NotFound() : Results.Bytes(Encoding.Latin1.GetBytes(doc), "application/pdf");
            }, S + "communication/getDocument", D + "communication/getDocument");

            // The portal's calls.
            Map(true, c => c.Client.B("RequestConfirmationEmail"), P + "Config/GetClientConfig");
            Map(true, c => c.Employee.Pick("EeErXrefID=EeErXrefId LastName=EELastName FirstName=EEFirstName CompanyEEID=CompanyEeId ERID=ErId Address1=H_Address1 Address2=H_Address2 City=H_City State=H_State Zip=H_Zip PersonalEmail1=P_Email1 PersonalEmail2=P_Email2 PersonalPhoneNumber=H_Phone SupervisorEmail=SupEmail HRRepEmail OtherContactEmail=OtherRepEmail"), P + "Employee/GetInfoByID");
            Map(true, c => s.Data["LookUps"]?[c.A("LookUpName") ?? ""] ?? new JsonArray(), P + "Config/GetLookUpItems");
            return app;
        }
    }
}

// Stand-in for the MyLeave back end: its data, kept in memory and seeded from seed.json, and the rules the
// server applies to it (sign-in and sessions, registration, leave requests, balances, settings).
using System.Globalization;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Stubs.Server
{
    public static class Json
    {
        public static string S(this JsonNode n, string key) => n?[key] is JsonValue v ? v.ToString() : null;

        public static int I(this JsonNode n, string key) => int.TryParse(n.S(key), out var i) ? i : 0;

        public static double D(this JsonNode n, string key) => double.TryParse(n.S(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;

        public static bool B(this JsonNode n, string key) => n.S(key)?.ToLowerInvariant() == "true";

        public static DateTime? T(this JsonNode n, string key) => DateTime.TryParse(n.S(key), CultureInfo.InvariantCulture, DateTimeStyles.None, out var t) ? t : (DateTime?)null;

        public static JsonArray A(this JsonNode n, string key) => (n[key] ??= new JsonArray()).AsArray();

        public static IEnumerable<JsonObject> All(this JsonNode n, string key) => n.A(key).Select(x => x.AsObject());

        // Copies the named members ("Name" or "Name=SourceName", space separated) that the source has.
        public static JsonObject Pick(this JsonNode n, string spec, JsonObject to = null)
        {
            to ??= new JsonObject();
            foreach (var p in spec.Split(' '))
            {
                var value = n?[p.Split('=').Last()];
                if (value != null)
                    to[p.Split('=')[0]] = value.DeepClone();
            }
            return to;
        }

        public static bool Same(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
    }

    public class Store
    {
        readonly Dictionary<string, (int User, DateTime Seen)> sessions = new Dictionary<string, (int User, DateTime Seen)>();
        public readonly JsonObject Data;
        public readonly Dictionary<int, List<(string Name, byte[] Bytes)>> Uploads = new Dictionary<int, List<(string Name, byte[] Bytes)>>();
        public TimeSpan SessionLifetime;

        public Store(string seedFile, TimeSpan sessionLifetime)
        {
            var text = Regex.Replace(File.ReadAllText(seedFile), "\"today([+-]\\d+)?\"", m => "\"" + DateTime.Today.AddDays(m.Groups[1].Success ? int.Parse(m.Groups[1].Value) : 0).ToString("s") + "\"");
            Data = JsonNode.Parse(text).AsObject();
            SessionLifetime = sessionLifetime;
        }

        public JsonObject Client(int id) => Data.All("Clients").FirstOrDefault(c => c.I("CfgClientId") == id);

        public JsonObject Employer(int id) => Data.All("Employers").FirstOrDefault(c => c.I("ErId") == id);

        public JsonObject Employee(int id) => Data.All("Employees").FirstOrDefault(e => e.I("EeErXrefId") == id);

        public JsonObject User(int id) => Data.All("Users").FirstOrDefault(u => u.I("UsersId") == id);

        public JsonObject UserByUid(string uid) => Data.All("Users").FirstOrDefault(u => Json.Same(u.S("UID"), uid));

        bool Registered(JsonNode employee) => Data.All("Users").Any(u => u.I("EeErXrefId") == employee.I("EeErXrefId"));

        public static object Result(bool ok, string msg) => new { IsSuccessful = ok, Msg = msg };

        public static object Set(JsonObject o, string key, JsonNode value, string msg)
        {
            o[key] = value;
            return Result(true, msg);
        }

        public static bool Weak(string pwd) => pwd == null || pwd.Length < 8 || !pwd.Any(char.IsLetter) || !pwd.Any(char.IsDigit);

        // Sessions: a sign-in opens one; each use within the lifetime renews it, a longer pause ends it.
        public object SignIn(JsonObject u)
        {
            var e = Employee(u.I("EeErXrefId"));
            var x = e.S("EeErXrefId");
            var sid = Guid.NewGuid().ToString("N");
            sessions[sid] = (u.I("UsersId"), DateTime.UtcNow);
            return new
            {
                bValidLogin = true, bMultiEE = Data.All("Employees").Count(o => o.I("EeId") == e.I("EeId")) > 1, sErrMsg = "", iERID = e.I("ErId"), SID = sid, AID = u.S("AuthenticationID"),
                Session = new
                {
                    UsersId = u.I("UsersId"), CfgClientId = e.I("CfgClientId"), Sub_ErId = e.I("ErId"), Ee_Er_XrefId = x, UserEE_ER_XREF_ID = x, Sub_Ee_Er_XrefId = e.I("EeErXrefId"), UID = u.S("UID"),
                    UserFirstName = e.S("EEFirstName"), UserLastName = e.S("EELastName"), AuthenticationID = u.S("AuthenticationID"), TimeZoneOffset = u.I("TimeZoneOffset"), UserTypeId = u.I("UserTypeId")
                }
            };
        }

        public static object Refused(string msg) => new { bValidLogin = false, bMultiEE = false, sErrMsg = msg };

        public JsonObject SessionUser(string sid)
        {
            if (sid == null || !sessions.TryGetValue(sid, out var s))
                return null;
            if (DateTime.UtcNow - s.Seen >= SessionLifetime)
            {
                sessions.Remove(sid);
                return null;
            }
            sessions[sid] = (s.User, DateTime.UtcNow);
            return User(s.User);
        }

        public void End(string sid) => sessions.Remove(sid);

        public object Login(string uid, string pwd)
        {
            var u = UserByUid(uid);
            return u != null && u.S("Password") == pwd ? SignIn(u) : Refused("Invalid Login ID or Password.");
        }

        // Registration: the employee must match on last name, company EE id, date of birth and last 4 SSN.
        public JsonObject Verify(string lastName, string companyEeId, string dob, string last4)
        {
            var date = DateTime.TryParse(dob, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d.Date : (DateTime?)null;
            var found = Data.All("Employees").Where(e => Json.Same(e.S("EELastName"), lastName) && Json.Same(e.S("CompanyEeId"), companyEeId) && e.T("DOB") == date && e.S("Last4SSN") == last4?.Trim()).ToList();
            var one = found.FirstOrDefault();
            var done = one != null && Registered(one);
            var r = new JsonObject
            {
                ["IsValidUser"] = found.Count > 0, ["IsAlreadyRegistered"] = done, ["MultiEEXID"] = string.Join(",", found.Select(e => e.S("EeErXrefId"))),
                ["HasWorkEmail"] = !string.IsNullOrEmpty(one?.S("WEmail")),
                ["Msg"] = found.Count == 0 ? "No employee matches the information entered." : found.Count > 1 ? "More than one employee matches the information entered." : done ? "This employee is already registered." : ""
            };
            one.Pick("CfgClientId ErId EmployeeId=EeId SingleEEXID=EeErXrefId CompanyEEId=CompanyEeId DOB Last4SSN Zip WorkEmail=WEmail IsSupervisor", r);
            Client(one?.I("CfgClientId") ?? 0).Pick("IsClientSSOOnly", r);
            return Employer(one?.I("ErId") ?? 0).Pick("IsMyLeaveEnabled IsEmployeeEnabled IsSupervisorEnabled", r);
        }

        public object SaveUser(JsonNode a)
        {
            var e = Employee(a.I("EeErXrefId"));
            var pwd = a.S("PWD");
            var error = e == null ? "No employee matches this registration."
                : Registered(e) ? "This employee is already registered."
                : UserByUid(a.S("EmailAddress")) != null ? "This login ID is already in use."
                : Data["SecurityQuestions"][a.S("SecurityQId") ?? ""] == null ? "Please choose a security question."
                : Weak(pwd) ? "The password does not meet the password policy." : null;
            if (error != null)
                return Refused(error);
            var u = new JsonObject
            {
                ["UsersId"] = Data.All("Users").Max(x => x.I("UsersId")) + 1, ["UID"] = a.S("EmailAddress").Trim(), ["Password"] = pwd, ["EeErXrefId"] = e.I("EeErXrefId"),
                ["AuthenticationID"] = Guid.NewGuid().ToString(), ["UserTypeId"] = 4871, ["SecurityQId"] = a.I("SecurityQId"), ["SecurityAnswer"] = a.S("SecurityAnswer"),
                ["SecondaryEmail"] = a.S("SecondaryEmailAddress"), ["TimeZoneOffset"] = -5, ["Preference"] = "WORK"
            };
            Data.A("Users").Add(u);
            return SignIn(u);
        }

        public object Question(string email)
        {
            var u = Data.All("Users").FirstOrDefault(x => Json.Same(x.S("UID"), email) || Json.Same(x.S("SecondaryEmail"), email));
            if (u == null)
                return new { IsbValidUID = false, Message = "<p>No account was found for this email address.</p>", Question = "", UserId = 0 };
            return new { IsbValidUID = true, Message = "", Question = Data["SecurityQuestions"].S(u.S("SecurityQId")), UserId = u.I("UsersId") };
        }

        public object Answer(int userId, string answer)
        {
            var u = User(userId);
            var ok = u != null && Json.Same(u.S("SecurityAnswer"), answer);
            if (ok)
                u["PasswordResetRequested"] = DateTime.Now.ToString("s");
            return new { IsValidAnswer = ok, ErrorMessage = ok ? "" : "The answer does not match our records." };
        }

        // Leave: claims with their reviews and dates, as the flat rows the history call answers with.
        public static List<JsonObject> History(JsonObject e) =>
            (from c in e.All("Claims") from r in c.All("Reviews") from d in r.All("Dates") select Flat(c, r, d)).ToList();

        static JsonObject Flat(params JsonObject[] parts)
        {
            var o = new JsonObject();
            foreach (var p in parts)
                foreach (var kv in p.Where(kv => !(kv.Value is JsonArray)))
                    o[kv.Key] = kv.Value?.DeepClone();
            return o;
        }

        public object SaveLeave(JsonObject u, JsonObject e, JsonNode r)
        {
            var type = Data["AccountTypes"].S(r.S("AccountTypeId"));
            var unknown = r.B("isUnknownLeave");
            var begin = unknown ? DateTime.MinValue : r.T("ReqBegDate") ?? DateTime.MinValue;
            var end = unknown ? DateTime.MinValue : r.T("ReqEndDate") ?? begin;
            if (type == null)
                return Result(false, "Please choose the type of leave.");
            if (end < begin)
                return Result(false, "The end date is before the begin date.");
            var hours = r.D("DurationHours");
            if (hours == 0)
                hours = r.All("aSelDates").Sum(d => d.D("DurationHours") + d.D("SelectedMinutes") / 60);
            var id = Data.All("Employees").SelectMany(x => x.All("Inbound")).Select(x => x.I("WebIntakeReviewId")).DefaultIfEmpty(7000).Max() + 1;
            var reason = Data.All("LeaveReasons").FirstOrDefault(x => x.I("ReasonId") == r.I("CertReasonId"))?.S("Description") ?? r.S("ReasonDesc");
            e.A("Requests").Add(r.DeepClone());
            e.A("Inbound").Add(new JsonObject
            {
                ["WebIntakeReviewId"] = id, ["WebIntakeDatesId"] = id, ["CreateByUsersId"] = u.I("UsersId"), ["AccountTypeId"] = r.I("AccountTypeId"), ["CertReasonId"] = r.I("CertReasonId"),
                ["CertRelationId"] = r.I("CertRelationId"), ["ReqBegDate"] = begin.ToString("s"), ["ReqEndDate"] = end.ToString("s"), ["ReqDurationHours"] = hours, ["AccountTypeDESC"] = type,
                ["CertReasonDesc"] = reason, ["CertReasonDESC"] = reason, ["StatusDesc"] = "Pending",
                ["CertRelationDESC"] = Data.All("LeaveRelations").FirstOrDefault(x => x.I("RelationId") == r.I("CertRelationId"))?.S("Description")
            });
            return Result(true, "Leave request " + id + " saved.");
        }

        // Balances: each entitlement less the leave taken (history dates not cancelled) and the leave awaiting review.
        public static List<JsonObject> Balances(JsonObject e)
        {
            var taken = History(e).Where(x => x.S("HXLeaveDates_StatusDesc") != "Canceled").ToList();
            return e.All("Entitlements").Select(t =>
            {
                var o = t.Pick("m_COMP_AB_COL_BENEFITNAME m_COMP_AB_COL_TIMEPERIODTEXT m_COMP_AB_COL_MAXTIME");
                o["m_COMP_AB_COL_USEDTIMEUNIT"] = "hours";
                o["m_COMP_AB_COL_AVAILTIMEUNIT"] = "hours";
                o["m_COMP_AB_COL_USEDTIME"] = taken.Where(x => x.I("HXLeaveDates_AccountTypeId") == t.I("AccountTypeId")).Sum(x => x.D("HXLeaveDates_DurationHours"));
                o["m_COMP_AB_COL_PENDTIME"] = e.All("Inbound").Where(x => x.I("AccountTypeId") == t.I("AccountTypeId")).Sum(x => x.D("ReqDurationHours"));
                return o;
            }).ToList();
        }
    }
}

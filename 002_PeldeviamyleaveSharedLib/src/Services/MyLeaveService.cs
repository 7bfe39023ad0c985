/*
 * Declares the client contract for the leave server, a set of registration result codes, and the
 * HTTP implementation of that contract. Each public method of MyLeaveService only picks a Settings
 * path and a request, then hands off to Get or Post. Both of those funnel into Send, the one place
 * that adds session headers, turns a 401 into the expiry flag, throws on other failures and parses
 * the JSON body. SID and AID are taken from each valid appSession answer, so they go out only
 * after Login, LoginByBiometrics or SaveUser has returned one. File uploads take a separate route
 * through the file uploader plugin but use the same session fields and expiry flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

using Peldevia.myleave.SharedLib.Helpers;
using Peldevia.myleave.SharedLib.Models;
using Newtonsoft.Json;
using Peldevia.myleave.SharedLib.Extensions;

using Plugin.FileUploader;
using Plugin.FileUploader.Abstractions;

namespace Peldevia.myleave.SharedLib.Services
{
    /// <summary>
    /// Contract for request types that carry a session id string.
    /// </summary>
    public interface IAPIBaseRequest
    {
        string SID { get; set; }    

    }

    /// <summary>
    /// The codes are explicit and not in declaration order: required-field codes are 410–413,
    /// invalid-value codes 451–454, and account-state codes 415–421. Casting an int that matches
    /// none of them gives an unnamed value, not an error.
    /// </summary>
    public enum MyLeaveRegistrationResult
    {
        Valid = 400,
        LastNameRequired = 410,
        CompanyEEIdRequired = 411,
        DOBRequired = 412,
        Last4SSNRequired = 413,
        InvalidLastName = 451,
        InvalidCompanyEEId = 452,
        InvalidDOB = 453,
        InvalidLast4SSN = 454,
        FoundMoreThanOneUser = 415,
        NoSuchEmployeeExist = 416,
        SSOOnlyUser = 417, 
        MyLeaveNotAccessible = 418,
        AlreadyRegistered = 419,
        MyLeaveNotEnabled = 420,
        MyLeaveEnabledInfoNotMatched = 421
    }

    /// <summary>
    /// One asynchronous method per server operation. UploadFileServer and UploadFileServer_Test
    /// return a plain Task with no result.
    /// </summary>
    public interface IService
    {
        Task<VersionControlDTO> GetVersionControlInfo();
        Task<List<InBoundItem>> GetListInbounds(RequestListInBoundItem request);
        Task<List<LeaveItem>> GetLeaveHistory(LeaveHistoryRequest request);
        Task<ActionresponseStates> SaveLeave(LeaveRequestItem request);
        Task<ActionresponseStates> UpdateTimeZoneOffset(TimeZoneOffsetRequest request);
        Task<ActionresponseStates> UpdatePassword(UpdatePasswordRequest request);
        Task<ActionresponseStates> UpdateSecurityQuestion(UpdateSecurityQuestionClause request);
        Task<ActionresponseStates> UpdateLoginId(UpdateLoginIDClauseRequest request);
        Task<ActionresponseStates> UpdateSecondaryEmail(UpdateSecondaryEmailAddress request);
        Task<appSession> Login(Login request);
        Task<appSession> LoginByBiometrics(LoginByBiometrics request);
        Task<UserSignOut> Logout(int UserId);
        Task<PasswordPolicies> GetSecurityPolicy(int CfgClientId, int ErID);
        Task<ActionresponseStates> GetUserNameAvailability(GetUserNameAvailabilityRequest request);
        Task<string> GetUserCodeVerification(int UserId);
        Task<Employee> GetEmployeeDetails(int EE_ER_XREFID);
        Task<appSession> SaveUser(SecureUser request);
        Task<ActionresponseStates> UpdateUser(SecureUser request);
        Task<EmployeeSessionRegistration> GetRegistrationVerification(RegisterRequest request);
        Task<APIRegistrationResponse> GetRegistrationVerificationWithLastName(APIRegistrationRequest request);
        Task<Dictionary<int, string>> GetSecurityQuestion();
        Task<ActionresponseStates> GetNewVerificationCode(GetNewVerificationCodeRequest request);
        Task<ActionresponseStates> GetVerifyUserSecurityCode(VerifyUserSecurityCodeRequest request);
        Task<StaticSettings> GetStaticSettings(StaticSettingsRequest request);
        Task<DynamicSettings> GetDynamicSettings(DynamicSettingsRequest request);
		Task<UserPasswordRecoveryState> GetUserSecurtyQuestion(UserPasswordRecoveryQuestion request);
        Task<UserPasswordRecoveryAnswerReponse> VerifyUserAnswerSecurityQuestion(UserPasswordRecoveryAnswer request);
        Task<EmployeeAddresDetail> GetEmployeeAddress(RequestionEmployeeAddress request);
        Task<List<LkupWorkSchedule>> GetEmployerWorkSchedule(int UserId, int EE_ER_XREFID);
        Task<BaseWorkSchedule> GetEmployeeWorkSchedule(int UserId, int EE_ER_XREFID);
		Task<UserContactEmails> GetContactEmails(String UserId);
        Task<List<ResponseLeaveRelation>> GetLeaveRelation(RequestLeaveRelation request);
        Task<List<ResponseLeaveReasonRelation>> GetLeaveReasonRelation(RequestLeaveReasonRelation request);
        Task<List<ResponseLeaveReason>> GetLeaveReason(RequestLeaveReason request);
        Task<ResponseUserNotificationPreferences> GetPreferenceNotification(RequestPreferences request);
        Task<ActionresponseStates> SetPreferenceNotification(RequestPreferences request);
        Task<ActionresponseStates> RegisterDevice(PushDevice request);
        Task<ActionresponseStates> UpdateRegisteredDevice(PushDevice request);
        Task<ActionresponseStates> RevokeDeviceToken(PushDevice request);
        Task<ActionresponseStates> SendFeedback(UserFeedback request);
        Task<List<AccountInfoData>> GetAccountBalance(RequestAccountBalance request);

        Task UploadFileServer(List<FilePreview> docs, string url, string name);
        Task UploadFileServer_Test(List<FilePreview> docs, string url, string name);
        Task<Filegrouperclient> GetFileUpload(int userID, int clientId, int erId);
        Task<UserAccountInfoSmall> GetAccountInfoSummary(int Sub_Ee_Er_XrefId, int userID);
        Task<List<LeaveItemInbox>> GetInboxNotification(InboxRequest request);
        Task<Boolean> CheckInboxItem(InboxDocRequest request);
        Task<Boolean> GetConfigClientRequestConfirmEmail(APIConfigClientRequest request);
        Task<EmployeeInfo> GetEmployeeInfo(EmployeeInfoRequest request);
        Task<List<LookUpItem>> GetLookUpItems(APILookUpRequest request);

    }

    /// <summary>
    /// IService over HTTP: each call goes to its Settings endpoint through Settings.ApiAddress, as a GET
    /// with the query the request builds, or as a JSON POST. The session handed out at sign-in goes with
    /// every later call in the SID and AID headers; an HTTP 401 answer marks the session expired.
    /// </summary>
    public class MyLeaveService : IService
    {
        /// <summary>
        /// A single HttpClient is shared by every instance for the life of the process. Session
        /// headers go on each request message, not on the client, so instances holding different
        /// sessions never mix their headers.
        /// </summary>
        static readonly HttpClient Http = new HttpClient();
        /// <summary>
        /// Both stay null until Send sees a valid appSession, and they stay set until a later valid
        /// session replaces them.
        /// </summary>
        string sid, aid;

        /// <summary>
        /// The path, with any query already appended, is handed to Settings.ApiAddress to get the
        /// full address.
        /// </summary>
        Task<T> Get<T>(string url) => Send<T>(new HttpRequestMessage(HttpMethod.Get, Settings.ApiAddress(url)));

        /// <summary>
        /// The body is serialized with Newtonsoft's default settings. Property names therefore go
        /// out exactly as declared, e.g. SelectedPolicy or g_WIR_W1_Sun, and null properties are
        /// written as null.
        /// </summary>
        Task<T> Post<T>(string url, object body) => Send<T>(new HttpRequestMessage(HttpMethod.Post, Settings.ApiAddress(url)) { Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json") });

        async Task<T> Send<T>(HttpRequestMessage request)
        {
            // Before sign-in no session headers are sent at all. After it, both headers are sent,
            // and AID goes out as an empty string if the session gave none.
            if (sid != null)
            {
                request.Headers.Add("SID", sid);
                request.Headers.Add("AID", aid ?? "");
            }
            // Disposing the response also disposes its content, which is safe only because the
            // body has been fully read inside the block.
            using (var response = await Http.SendAsync(request))
            {
                // Checked before EnsureSuccessStatusCode, so a 401 does not throw. The caller gets
                // the expiry flag and an empty result instead.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // The constructor test decides what an empty result is. A List or Dictionary
                    // type gets a new empty instance. String has no parameterless constructor, so
                    // it gets null. Boolean, a value type, reports no such constructor either, so
                    // it gets false.
                    Settings.IsSessionExpired = true;
                    // The callers read the answer after CheckSessionExpiration: an empty one, not null.
                    return typeof(T).GetConstructor(Type.EmptyTypes) == null ? default(T) : Activator.CreateInstance<T>();
                }
                // Any other status outside the success range throws HttpRequestException to the
                // caller, and the stored session stays unchanged.
                response.EnsureSuccessStatusCode();
                // The whole body is read as text first, then parsed into T.
                var result = JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
                // Only an answer with bValidLogin set replaces the stored pair. A failed Login,
                // LoginByBiometrics or SaveUser therefore leaves any earlier session in place.
                // These three are the only methods here whose result type is appSession.
                if (result is appSession session && session.bValidLogin)
                {
                    sid = session.SID;
                    aid = session.AID;
                }
                return result;
            }
        }

        public Task<VersionControlDTO> GetVersionControlInfo() => Get<VersionControlDTO>(Settings.SETTING_VERSION_CONTROL);
        /// <summary>
        /// Adding the request to the path calls its ToString, and that text is the whole query
        /// after the path. GetLeaveHistory, just below, sends its request as a JSON body instead.
        /// </summary>
        public Task<List<InBoundItem>> GetListInbounds(RequestListInBoundItem request) => Get<List<InBoundItem>>(Settings.LEAVE_GET_INBOUND + request);
        public Task<List<LeaveItem>> GetLeaveHistory(LeaveHistoryRequest request) => Post<List<LeaveItem>>(Settings.LEAVE_GET_HISTORY, request);
        public Task<ActionresponseStates> SaveLeave(LeaveRequestItem request) => Post<ActionresponseStates>(Settings.LEAVE_SAVE_LEAVE, request);
        public Task<ActionresponseStates> UpdateTimeZoneOffset(TimeZoneOffsetRequest request) => Get<ActionresponseStates>(Settings.SETTING_CHG_TIME_ZONE + request);
        public Task<ActionresponseStates> UpdatePassword(UpdatePasswordRequest request) => Get<ActionresponseStates>(Settings.SETTING_CHANGE_PWD + request);
        public Task<ActionresponseStates> UpdateSecurityQuestion(UpdateSecurityQuestionClause request) => Post<ActionresponseStates>(Settings.SETTING_CHANGE_SEC_QUESTION, request);
        public Task<ActionresponseStates> UpdateLoginId(UpdateLoginIDClauseRequest request) => Post<ActionresponseStates>(Settings.SETTING_CHANGE_LOGIN_ID, request);
        public Task<ActionresponseStates> UpdateSecondaryEmail(UpdateSecondaryEmailAddress request) => Post<ActionresponseStates>(Settings.SETTING_CHANGE_SECONDARY_EMAIL, request);
        public Task<appSession> Login(Login request) => Post<appSession>(Settings.LOGIN_PATH, request);
        public Task<appSession> LoginByBiometrics(LoginByBiometrics request) => Post<appSession>(Settings.LOGIN_BY_BIOMETRICS_PATH, request);
        /// <summary>
        /// Plain ints go straight into the query. For UserId 42, the path ends in ?UserId=42.
        /// </summary>
        public Task<UserSignOut> Logout(int UserId) => Get<UserSignOut>(Settings.LOG_OUT_PATH + "?UserId=" + UserId);
        public Task<PasswordPolicies> GetSecurityPolicy(int CfgClientId, int ErID) => Get<PasswordPolicies>(Settings.GET_SEC_POLICY + "?CfgClientId=" + CfgClientId + "&ErID=" + ErID);
        public Task<ActionresponseStates> GetUserNameAvailability(GetUserNameAvailabilityRequest request) => Get<ActionresponseStates>(Settings.USER_VERIFY_USER_NAME_AVAILABLE + request);
        public Task<string> GetUserCodeVerification(int UserId) => Get<string>(Settings.USER_GET_REGISTRATION_CODE + "?UserId=" + UserId);
        public Task<Employee> GetEmployeeDetails(int EE_ER_XREFID) => Get<Employee>(Settings.EMPLOYEE_DETAIL + "?EE_ER_XREFID=" + EE_ER_XREFID);
        public Task<appSession> SaveUser(SecureUser request) => Post<appSession>(Settings.USER_SAVE, request);
        public Task<ActionresponseStates> UpdateUser(SecureUser request) => Post<ActionresponseStates>(Settings.USER_UPDATE, request);
        public Task<EmployeeSessionRegistration> GetRegistrationVerification(RegisterRequest request) => Post<EmployeeSessionRegistration>(Settings.USER_REGISTER, request);
        public Task<APIRegistrationResponse> GetRegistrationVerificationWithLastName(APIRegistrationRequest request) => Post<APIRegistrationResponse>(Settings.REGISTER_WITH_LASTNAME, request);
        public Task<Dictionary<int, string>> GetSecurityQuestion() => Get<Dictionary<int, string>>(Settings.GET_SEC_QUESTION);
        public Task<ActionresponseStates> GetNewVerificationCode(GetNewVerificationCodeRequest request) => Get<ActionresponseStates>(Settings.USER_GET_VERIFICATION_CODE + request);
        public Task<ActionresponseStates> GetVerifyUserSecurityCode(VerifyUserSecurityCodeRequest request) => Get<ActionresponseStates>(Settings.USER_VERIFY_LOGIN_CODE + request);
        public Task<StaticSettings> GetStaticSettings(StaticSettingsRequest request) => Get<StaticSettings>(Settings.SETTING_STATIC_SETTINGS + request);
        public Task<DynamicSettings> GetDynamicSettings(DynamicSettingsRequest request) => Get<DynamicSettings>(Settings.SETTING_DYNAMIC_SETTINGS + request);
        public Task<UserPasswordRecoveryState> GetUserSecurtyQuestion(UserPasswordRecoveryQuestion request) => Get<UserPasswordRecoveryState>(Settings.USER_GET_SECURITY_QUESTION + request);
        public Task<UserPasswordRecoveryAnswerReponse> VerifyUserAnswerSecurityQuestion(UserPasswordRecoveryAnswer request) => Get<UserPasswordRecoveryAnswerReponse>(Settings.USER_GET_SECURITY_ANSWER + request);
        public Task<EmployeeAddresDetail> GetEmployeeAddress(RequestionEmployeeAddress request) => Get<EmployeeAddresDetail>(Settings.EMPLOYEE_ADDRESS + request);
        public Task<List<LkupWorkSchedule>> GetEmployerWorkSchedule(int UserId, int EE_ER_XREFID) => Get<List<LkupWorkSchedule>>(Settings.EMPLOYEE_WORKSCHEDULE + "?UserId=" + UserId + "&EE_ER_XREFID=" + EE_ER_XREFID);
        public Task<BaseWorkSchedule> GetEmployeeWorkSchedule(int UserId, int EE_ER_XREFID) => Get<BaseWorkSchedule>(Settings.EMPLOYEE_DEFAULT_WORK_SCHEDULE + "?UserId=" + UserId + "&EE_ER_XREFID=" + EE_ER_XREFID);
        /// <summary>
        /// The only string argument put into a query here. It is escaped first, and null becomes an
        /// empty value. For example, "a b" is sent as ?UserId=a%20b.
        /// </summary>
        public Task<UserContactEmails> GetContactEmails(String UserId) => Get<UserContactEmails>(Settings.USER_GET_CONTACTS + "?UserId=" + Uri.EscapeDataString(UserId ?? ""));
        public Task<List<ResponseLeaveRelation>> GetLeaveRelation(RequestLeaveRelation request) => Get<List<ResponseLeaveRelation>>(Settings.LEAVE_GET_LEAVE_RELATION + request);
        public Task<List<ResponseLeaveReasonRelation>> GetLeaveReasonRelation(RequestLeaveReasonRelation request) => Get<List<ResponseLeaveReasonRelation>>(Settings.LEAVE_GET_LEAVE_REASON_RELATION + request);
        public Task<List<ResponseLeaveReason>> GetLeaveReason(RequestLeaveReason request) => Get<List<ResponseLeaveReason>>(Settings.LEAVE_GET_LEAVE_REASON + request);
        public Task<ResponseUserNotificationPreferences> GetPreferenceNotification(RequestPreferences request) => Get<ResponseUserNotificationPreferences>(Settings.PREFERENCES_GET_PREFERENCES_NOTIFICATION + request);
        public Task<ActionresponseStates> SetPreferenceNotification(RequestPreferences request) => Get<ActionresponseStates>(Settings.PREFERENCES_SET_PREFERENCES_NOTIFICATION + request);
        public Task<ActionresponseStates> RegisterDevice(PushDevice request) => Post<ActionresponseStates>(Settings.NOTIFICATION_REGISTER_DEVICE, request);
        public Task<ActionresponseStates> UpdateRegisteredDevice(PushDevice request) => Post<ActionresponseStates>(Settings.NOTIFICATION_UDAPTE_DEVICE, request);
        public Task<ActionresponseStates> RevokeDeviceToken(PushDevice request) => Post<ActionresponseStates>(Settings.NOTIFICATION_REVOKE_DEVICE, request);
        public Task<ActionresponseStates> SendFeedback(UserFeedback request) => Post<ActionresponseStates>(Settings.SETTING_FEEDBACK, request);
        public Task<List<AccountInfoData>> GetAccountBalance(RequestAccountBalance request) => Post<List<AccountInfoData>>(Settings.USER_ACCOUNT_BALANCE, request);

        public async Task UploadFileServer(List<FilePreview> docs, string url, string name)
        {
            // Builds one FileBytesItem per document, with FileName passed in both the first and
            // the third position.
            var files = docs.Select(d => new FileBytesItem(d.FileName, d.FileBinary, d.FileName)).ToArray();
            // The upload bypasses HttpClient and Send. The session values travel in the dictionary
            // argument instead, and each is an empty string before sign-in.
            var response = await CrossFileUploader.Current.UploadFileAsync(Settings.ApiAddress(url), files, name, new Dictionary<string, string> { { "SID", sid ?? "" }, { "AID", aid ?? "" } });
            // Sets the expiry flag the same way Send does. Unlike Send, the method then also
            // throws, because 401 falls inside the range checked next.
            if (response.StatusCode == 401)
                Settings.IsSessionExpired = true;
            // Any status outside 200–299 throws. For a 500, the exception text is "500" followed
            // by a space and the uploader's message.
            if (response.StatusCode < 200 || response.StatusCode > 299)
                throw new HttpRequestException(response.StatusCode + " " + response.Message);
        }

        /// <summary>
        /// Only delegates, so it behaves exactly like UploadFileServer.
        /// </summary>
        public Task UploadFileServer_Test(List<FilePreview> docs, string url, string name) => UploadFileServer(docs, url, name);
        public Task<Filegrouperclient> GetFileUpload(int userID, int clientId, int erId) => Get<Filegrouperclient>(Settings.DOC_UPLOAD_CONFIG_PATH + "?UserId=" + userID + "&CfgClientId=" + clientId + "&ErId=" + erId);
        public Task<UserAccountInfoSmall> GetAccountInfoSummary(int Sub_Ee_Er_XrefId, int userID) => Get<UserAccountInfoSmall>(Settings.USER_ACCOUNT_INFO + "?Ee_Er_XrefId=" + Sub_Ee_Er_XrefId + "&UserId=" + userID);
        public Task<List<LeaveItemInbox>> GetInboxNotification(InboxRequest request) => Get<List<LeaveItemInbox>>(Settings.COMMMUNICATION_PATH_GET_INBOX + request);
        public Task<Boolean> CheckInboxItem(InboxDocRequest request) => Get<Boolean>(Settings.COMMUNICATION_PATH_CHECK_DOCUMENT + request);
        /// <summary>
        /// Sent as a JSON POST and read back as a bare true or false. After a 401, the result is
        /// false.
        /// </summary>
        public Task<Boolean> GetConfigClientRequestConfirmEmail(APIConfigClientRequest request) => Post<Boolean>(Settings.GET_CLIENT_CONFIG, request);
        public Task<EmployeeInfo> GetEmployeeInfo(EmployeeInfoRequest request) => Post<EmployeeInfo>(Settings.GET_EMPLOYEE_INFO, request);
        public Task<List<LookUpItem>> GetLookUpItems(APILookUpRequest request) => Post<List<LookUpItem>>(Settings.GET_LOOKUP_ITEMS, request);
    }

    /// <summary>
    /// A single member with the implicit value 0.
    /// </summary>
    public enum Config_Client_Name
    {
        RequestConfirmationEmail
    }

    public enum LookUp_Name
    {
        /// <summary>
        /// States is fixed at 2. Any other number cast to this type has no name.
        /// </summary>
        States = 2
    }


    

}

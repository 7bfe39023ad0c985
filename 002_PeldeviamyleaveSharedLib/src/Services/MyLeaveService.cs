using System;
using System.Collections.Generic;

using System.Net.Http;
using System.Threading.Tasks;

using Peldevia.myleave.SharedLib.Helpers;
using Peldevia.myleave.SharedLib.Models;
using Newtonsoft.Json;
using Peldevia.myleave.SharedLib.Extensions;

using Plugin.FileUploader;

namespace Peldevia.myleave.SharedLib.Services
{
    /// <summary>
    /// Request shape carrying a session identifier string.
    /// </summary>
    public interface IAPIBaseRequest
    {
        string SID { get; set; }    

    }

    /// <summary>
    /// Registration outcome codes; the numbers must match those the server returns. They are not in
    /// order (415 to 421 sit between the 41x and 45x groups), so compare by name, not by range.
    /// </summary>
    public enum MyLeaveRegistrationResult
    {
        /// <summary>
        /// Success is 400, not zero, so a default zero value matches no member.
        /// </summary>
        Valid = 400,
        /// <summary>
        /// 410 to 413 mean a required field was missing; 451 to 454 mean the matching field was
        /// supplied but invalid.
        /// </summary>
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
    /// Server API used by the app, covering session and sign-in, registration, security questions,
    /// leave history and requests, settings, notifications, documents and balances. Every call is
    /// asynchronous.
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
        /// <summary>
        /// Both sign-in paths return the same session type.
        /// </summary>
        Task<appSession> Login(Login request);
        Task<appSession> LoginByBiometrics(LoginByBiometrics request);
        Task<UserSignOut> Logout(int UserId);
        Task<PasswordPolicies> GetSecurityPolicy(int CfgClientId, int ErID);
        Task<ActionresponseStates> GetUserNameAvailability(GetUserNameAvailabilityRequest request);
        /// <summary>
        /// Returns the verification code as a string.
        /// </summary>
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

        /// <summary>
        /// Uploads the previewed documents to the given URL under the given name.
        /// </summary>
        Task UploadFileServer(List<FilePreview> docs, string url, string name);
        Task UploadFileServer_Test(List<FilePreview> docs, string url, string name);
        /// <summary>
        /// Takes the user, client and employer ids and returns the upload file groups.
        /// </summary>
        Task<Filegrouperclient> GetFileUpload(int userID, int clientId, int erId);
        Task<UserAccountInfoSmall> GetAccountInfoSummary(int Sub_Ee_Er_XrefId, int userID);
        Task<List<LeaveItemInbox>> GetInboxNotification(InboxRequest request);
        Task<Boolean> CheckInboxItem(InboxDocRequest request);
        Task<Boolean> GetConfigClientRequestConfirmEmail(APIConfigClientRequest request);
        Task<EmployeeInfo> GetEmployeeInfo(EmployeeInfoRequest request);
        Task<List<LookUpItem>> GetLookUpItems(APILookUpRequest request);

    }

    /// <summary>
    /// Names of client configuration settings that can be queried.
    /// </summary>
    public enum Config_Client_Name
    {
        RequestConfirmationEmail
    }

    /// <summary>
    /// Lookup list identifiers; the value 2 is sent as the key for the states list.
    /// </summary>
    public enum LookUp_Name
    {
        States = 2
    }


    

}

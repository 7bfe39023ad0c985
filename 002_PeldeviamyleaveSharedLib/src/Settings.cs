/*
 * Acts as the app's single static store. Compile-time constants for service endpoints, lookup IDs
 * and user messages sit beside mutable static fields for device details, cookies, login state,
 * onboarding progress and the current session, plus tables that turn numeric codes into labels.
 * Apart from two URL fields, nothing here is per-instance, so every view model that touches
 * Settings sees and changes the same values. The account view models read
 * Settings.oSession.Session for client, employer, user and cross-reference IDs, so oSession has to
 * be filled in before those view models are created.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using Peldevia.myleave.SharedLib.ViewModels;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Functions;
using MvvmCross.ViewModels;

namespace Peldevia.myleave.SharedLib
{
    public class Settings
    {
		/// <summary>
		/// Unlike the const members, these static values can be reassigned while the app runs, so
		/// readers see whatever was last written.
		/// </summary>
		public static string CurrentMenuLocation = "My Leave";
		public static string IOS_APP_VERSION = "0.00";
		public static string ANDROID_APP_VERSION = "0.00";

		/// <summary>
		/// The minimum-version properties have no initializer and stay null until assigned, so
		/// string comparisons on them must handle null.
		/// </summary>
		public static string IOS_MINIMUM_VERSION { get; set; }
		public static string IOS_MINIMUM_VERSION_ACTION { get; set; }
		public static string ANDROID_MINIMUM_VERSION { get; set; }
		public static string ANDROID_MINIMUM_VERSION_ACTION { get; set; }
		public static string IOS_APP_VERSION_LABEL = "0.00.00.00";
		public static string ANDROID_APP_VERSION_LABEL = "0.00.00.00";
    
        //URLs
		public string loginApiUrl = "";
		/// <summary>
		/// loginApiUrl and registerApiUrl are the only instance members, so each Settings object
		/// has its own copies, starting empty, while everything else is shared.
		/// </summary>
		public string registerApiUrl = "";
        public const string BaseUrl = "https://api.example/ServiceAPI/";
		public const string PeldeviaBaseUrl = "https://portal.example/";
        /// <summary>
        /// The field is nullable so that null can mean no time has been recorded; it starts as
        /// null.
        /// </summary>
        public static DateTime? EnteringBackgroundDateTime;

        /// <summary>
        /// Every request the app makes goes through here: when the environment variable MYLEAVE_API
        /// holds a base address (such as http://127.0.0.1:5080/), the URL keeps its path and query
        /// and goes to that base; unset, the URL stays as named.
        /// </summary>
        public static string ApiAddress(string url)
        {
            // The variable is read on every call, so changing it while the app runs takes effect
            // on the next request.
            var baseUrl = Environment.GetEnvironmentVariable("MYLEAVE_API");
            // An empty value counts as unset, the same as a missing variable.
            if (string.IsNullOrEmpty(baseUrl))
                return url;
            // PathAndQuery starts with a slash, so it replaces any path in the base instead of
            // appending to it: with a base whose path is /dev/, the login constant still maps to
            // /ServiceAPI/api/v1/user/login on the base host. Both strings must be absolute URIs
            // or the Uri constructors throw UriFormatException, and any fragment in url is
            // dropped.
            return new Uri(new Uri(baseUrl), new Uri(url).PathAndQuery).ToString();
        }

		/// <summary>
		/// These four use the portal host rather than the service host, matching PeldeviaAPIUrl.
		/// </summary>
		public const string REGISTER_WITH_LASTNAME = "https://portal.example/api/v1/Auth/RegisterWithLastName";
		public const string GET_CLIENT_CONFIG = "https://portal.example/api/v1/Config/GetClientConfig";
		public const string GET_EMPLOYEE_INFO = "https://portal.example/api/v1/Employee/GetInfoByID";
		public const string GET_LOOKUP_ITEMS = "https://portal.example/api/v1/Config/GetLookUpItems";

        /// <summary>
        /// Each endpoint constant below spells out this prefix in full instead of building on
        /// APIUrl, so moving the service means editing each string. As public consts, they are also
        /// copied into any assembly that uses them when that assembly is built, and that assembly
        /// needs rebuilding to see a change.
        /// </summary>
        public const string APIUrl = "https://api.example/ServiceAPI/api/v1/";
		public const string PeldeviaAPIUrl = "https://portal.example/api/v1/";
		public const string LOGIN_PATH = "https://api.example/ServiceAPI/api/v1/user/login";
		public const string LOG_OUT_PATH = "https://api.example/ServiceAPI/api/v1/user/logout";
		public const string LOGIN_BY_BIOMETRICS_PATH = "https://api.example/ServiceAPI/api/v1/user/loginByBiometrics";

		public const string USER_VERIFY_USER_NAME_AVAILABLE = "https://api.example/ServiceAPI/api/v1/user/verifyUserNameAvailability";
		public const string USER_VERIFY_LOGIN_CODE = "https://api.example/ServiceAPI/api/v1/user/VerifyLoginCode";
		public const string USER_SAVE = "https://api.example/ServiceAPI/api/v1/user/SaveUser";
		public const string USER_UPDATE = "https://api.example/ServiceAPI/api/v1/user/updateUser";
		public const string USER_REGISTER = "https://api.example/ServiceAPI/api/v1/user/register";
		public const string USER_GET_CONTACTS = "https://api.example/ServiceAPI/api/v1/user/GetContacts";
		public const string GET_SEC_QUESTION = "https://api.example/ServiceAPI/api/v1/user/getsecuritequestions";
		public const string GET_SEC_POLICY = "https://api.example/ServiceAPI/api/v1/user/getSecurityPolicy";
		public const string USER_GET_VERIFICATION_CODE = "https://api.example/ServiceAPI/api/v1/user/GetNewVerificationCode";
		public const string USER_GET_REGISTRATION_CODE = "https://api.example/ServiceAPI/api/v1/user/GetRegistrationCode";

		public const string USER_INFO = "https://api.example/ServiceAPI/api/v1/User";
		public const string EMPLOYEE_DETAIL = "https://api.example/ServiceAPI/api/v1/Employee";
		public const string EMPLOYEE_ADDRESS = "https://api.example/ServiceAPI/api/v1/Employee/Address";
		public const string EMPLOYEE_WORKSCHEDULE = "https://api.example/ServiceAPI/api/v1/Employee/LkupWorkSchedule";
		public const string EMPLOYEE_DEFAULT_WORK_SCHEDULE = "https://api.example/ServiceAPI/api/v1/Employee/WorkSchedule";
		public const string USER_GET_SECURITY_QUESTION = "https://api.example/ServiceAPI/api/v1/user/GetUserSecurityQuestion";
		public const string USER_GET_SECURITY_ANSWER = "https://api.example/ServiceAPI/api/v1/user/VerifyUserSecurityQuestionAnswer";
		public const string PREFERENCES_GET_PREFERENCES_NOTIFICATION = "https://api.example/ServiceAPI/api/v1/notification/GetPreferenceNotification";
        public const string PREFERENCES_SET_PREFERENCES_NOTIFICATION = "https://api.example/ServiceAPI/api/v1/notification/UpdateNotificationPreference";

		public const string USER_ACCOUNT_BALANCE = "https://api.example/ServiceAPI/api/v1/user/GetAccountBalance";
		public const string USER_ACCOUNT_INFO = "https://api.example/ServiceAPI/api/v1/user/GetEmployeeInfo";

		public const string DOC_UPLOAD_PATH = "https://api.example/ServiceAPI/api/v1/docs/upload";
		public const string DOC_UPLOAD_CONFIG_PATH = "https://api.example/ServiceAPI/api/v1/docs/uploadconfig";

		public const string NOTIFICATION_REGISTER_DEVICE = "https://api.example/ServiceAPI/api/v1/notification/RegisterDevice";
		public const string NOTIFICATION_UDAPTE_DEVICE = "https://api.example/ServiceAPI/api/v1/notification/UpdateRegisteredDevice";
        public const string NOTIFICATION_REVOKE_DEVICE = "https://api.example/ServiceAPI/api/v1/notification/RevokeToken";

		public const string COMMMUNICATION_PATH_GET_INBOX = "https://api.example/ServiceAPI/api/v1/communication/getinbox";
		public const string COMMUNICATION_PATH_GET_DOCUMENT = "https://api.example/ServiceAPI/api/v1/communication/getDocument";
		public const string COMMUNICATION_PATH_CHECK_DOCUMENT = "https://api.example/ServiceAPI/api/v1/communication/CheckDocument";
		public const string COMMUNICATION_DOCUMENT_NOT_AVAILABLE = "https://api.example/ServiceAPI/api/v1/communication/NotAvailable";

		public const string LEAVE_GET_INBOUND = "https://api.example/ServiceAPI/api/v1/leave/getLeaveInbound";
		public const string LEAVE_GET_HISTORY = "https://api.example/ServiceAPI/api/v1/leave/getLeaveHistory";
        public const string LEAVE_SAVE_LEAVE = "https://api.example/ServiceAPI/api/v1/leave/SaveLeave";
        public const string LEAVE_GET_LEAVE_REASON_RELATION = "https://api.example/ServiceAPI/api/v1/leave/getLeaveReasonRelation";
        public const string LEAVE_GET_LEAVE_REASON = "https://api.example/ServiceAPI/api/v1/leave/getLeaveReason";
        public const string LEAVE_GET_LEAVE_RELATION = "https://api.example/ServiceAPI/api/v1/leave/getLeaveRelation";

		public const string SETTING_VERSION_CONTROL = "https://api.example/ServiceAPI/api/v1/settings/versionControl";
		public const string SETTING_CHG_TIME_ZONE = "https://api.example/ServiceAPI/api/v1/settings/changeTimeZoneOffset";
		public const string SETTING_CHANGE_PWD = "https://api.example/ServiceAPI/api/v1/settings/changePassword";
		public const string SETTING_CHANGE_SEC_QUESTION = "https://api.example/ServiceAPI/api/v1/settings/ChangeSecurityQuestionClause";
		public const string SETTING_CHANGE_LOGIN_ID = "https://api.example/ServiceAPI/api/v1/settings/ChangeLoginIDClause";
		public const string SETTING_CHANGE_SECONDARY_EMAIL = "https://api.example/ServiceAPI/api/v1/settings/ChangeSecondaryEmailAddress";
		public const string SETTING_CHECK_PWD = "https://api.example/ServiceAPI/api/v1/settings/CheckCurrentPWD";
		public const string SETTING_STATIC_SETTINGS = "https://api.example/ServiceAPI/api/v1/settings/StaticSettings";
		public const string SETTING_DYNAMIC_SETTINGS = "https://api.example/ServiceAPI/api/v1/settings/DynamicSettings";
		public const string SETTING_FEEDBACK = "https://api.example/ServiceAPI/api/v1/settings/feedback";


		public const int LU_USERTYPE_SYS 			= 4865;
		public const int LU_USERTYPE_ADMIN 			= 4866;
		public const int LU_USERTYPE_CSR 			= 4867;
		public const int LU_USERTYPE_HR 			= 4868;
		public const int LU_USERTYPE_SUP 			= 4869;
		public const int LU_USERTYPE_SUPD 			= 4870;
		public const int LU_USERTYPE_EE 			= 4871;
		public const int LU_USERTYPE_CADMRO 		= 4872;
		public const int LU_USERTYPE_CADMHR 		= 4873;
		public const int LU_USERTYPE_RPT			= 4953;
		public const int LU_USERTYPE_PROD			= 4954;
		//webintakecreatemode
		public const int LU_WEBINTAKECREATEMODEID_IOS 		= 51974;
		public const int LU_WEBINTAKECREATEMODEID_ANDROID 	= 51975;

		public const string MSG_INVALID_NOT_MATCHING_PWD = "These two password do not match";
		public const string MSG_INVALID_REGCODE = "Please enter either Work Email address or Last Name";
		public const string MSG_INVALID_USERNAME_OR_PWD = "Invalid Username or Password";
		public const string MSG_EMPTY_USERNAME_OR_PWD = "Please fill Username and Password";
		/// <summary>
		/// The account view models pass their own copy of this text to ShowErrorMessage rather than
		/// this constant, so editing it here does not change their message.
		/// </summary>
		public const string MSG_NETWORK_COMMON = "Please contact Admin or check your network";
		public const string MSG_NETWORK_NOT_REACHABLE = "No network available. Please check your network!";
		public const string MSG_COMMENT_EMPTY_TEXT_ERROR = "Please input your comment!";

        public const bool CHECK_UPDATE = true;
        
		//for post images
		public const int MaxPostPossibleHeight = -1;
		public const int MinPostPossibleHeight = -1;

		//notifications
		public const int HOME_REFRESH_TIME = 108000000;

		public static OptionItem CurrentCategory;


		//LayoutMargins
		public const int PADDING_IOS = 16;

        //Device
        public static string DeviceId;
        public static string DeviceType;
        public static string FirmwareVersion;
        public static string HardwareVersion;
        public static bool IsTablet;
        public static string LanguageCode;
        public static string Manufacturer;
        public static string Name;
        public static string Orientation;
        public static string TimeZone;
        public static double TimeZoneOffset;
        public static long TotalMemory;
        public static double ScreenHeight;
        public static double ScreenWidth;

        //SESSION
     	public static ICollection<Cookie> COOKIES = null;
        public static List<string> COOKIES_STR = new List<string>();
        /// <summary>
        /// URI is a separate static copy of the service base and is not tied to BaseUrl;
        /// reassigning one leaves the other unchanged.
        /// </summary>
        public static Uri URI = new Uri("https://api.example/ServiceAPI/");
		/// <summary>
		/// The login state fields start false or empty and are shared by the whole process. Nothing
		/// in this class resets them, so the code that signs the user in or out must set each one.
		/// </summary>
		public static bool LoggedIn = false;
		public static string Username = "";
		public static string Password = "";
		public static string jobTitle = "";
		public static bool IsSignedOut = false;
		public static string AUTH_COOKIE_NONCE = "";

        //APP DATA 
		public static bool UseMenu = false;
		public static int COLOR_HIGHLIGHT = 43991;

        
        public static string BlobCacheName = "Peldevia.myleave.com";
        public static bool IsDeviceInfoSet = false;
        /// <summary>
        /// The onboarding step flags start false and are independent booleans; nothing here
        /// enforces that a later step is set only after an earlier one.
        /// </summary>
        public static bool IsStepOneCompleted = false;
        public static bool IsStepTwoCompleted = false;
        public static bool IsStepThreeCompleted = false;
		public static bool IsStepFourCompleted = false;
		public static bool IsSessionExpired = false;
		public static bool IsNewDeviceRegistration = false;

        //ViewModels   
        public static RootViewModel RootVM;

        //Sessions
        public static appSession oSession;
        /// <summary>
        /// oSession has no initializer, so it is null until assigned. The account view models
        /// dereference oSession.Session directly and fail with NullReferenceException if it is
        /// missing.
        /// </summary>
        public static EmployeeSessionRegistration RegistrationSession;
        public static List<OptionItem> Categories { get; set; }
		public static SecureUser CurrentUserInfo;
		public static LeaveRequestItem CurrentLeaveRequest;
		public static ObservableCollection<LeaveItem> ObjectDateSelected;
		public static Filegrouperclient FileInfo;
        public static StaticSettings staticSettings { get; set; }
        public static DynamicSettings dynamicSettings { get; set; }
		/// <summary>
		/// Maps leave status codes to labels. Reading an unlisted code with the indexer throws
		/// KeyNotFoundException, so use TryGetValue for codes not listed here.
		/// </summary>
		public static Dictionary<int, string> LeaveStatusMap = new Dictionary<int, string>()
        {
            {26881, "Designation Pending" },
            {26882, "Documentation Incomplete" },
            {26883, "Certified" },
            {26884, "Denied" },
            {26979, "Canceled" }
        };
		/// <summary>
		/// Key 0 gives a fallback label, but only when the caller maps unknown codes to 0 first;
		/// any other unlisted key still throws with the indexer.
		/// </summary>
		public static Dictionary<int, string> AccountTypeMap = new Dictionary<int, string>()
        {
            {31, "FML"},
            {5, "Personal"},
            {13, "Medical" },
            {0,"unknwon"}
        };
        /// <summary>
        /// Collection initializers call Add, which throws on a duplicate key. Constant.CONTINUOUS
        /// and Constant.INTERMITTENT must therefore differ from each other, from 12547 and from 0,
        /// or Settings fails to initialize with a TypeInitializationException on first use.
        /// </summary>
        public static Dictionary<int, string> DurationTypeMap = new Dictionary<int, string>()
        {
            { Constant.CONTINUOUS, "Continuous" },
            { Constant.INTERMITTENT, "Intermittent" },
            { 12547, "Reduce Schedule" },
            { 0, "unknwon" }
        };
        
        /// <summary>
        /// This follows the same pattern as the maps above: 0 has its own entry, and every other
        /// unlisted key throws on indexer lookup.
        /// </summary>
        public static Dictionary<int, string> RelationshipMap = new Dictionary<int, string>()
        {
            {26113, "Some type relationship"},
            {0, "No Reltionship??" }
        };
    }
}

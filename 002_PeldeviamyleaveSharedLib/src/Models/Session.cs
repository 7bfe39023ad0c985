/*
 * Holds the shapes for signing in and for the signed-in session: the login request, the sign-in
 * result with its user, the user type values, and a device's push registration. LoginByBiometrics
 * and UserSignOut are empty types that carry no data.
 */
using System;

namespace Peldevia.myleave.SharedLib.Models
{
    /// <summary>
    /// Sign-in result kept in Settings.oSession; Session holds the signed-in user.
    /// </summary>
    public class appSession
    {
        public UserSession Session { get; set; }
        /// <summary>
        /// bValidLogin and bMultiEE default to false when they are not set.
        /// </summary>
        public bool bValidLogin { get; set; }
        public bool bMultiEE { get; set; }
        public string sErrMsg { get; set; }
        public int iERID { get; set; }
        public string SID { get; set; }
        public string AID { get; set; }
    }

    public class UserSession
    {
        public int UsersId { get; set; }
        public int UserTypeId { get; set; }
        public int CfgClientId { get; set; }
        public int Sub_ErId { get; set; }
        /// <summary>
        /// Ee_Er_XrefId and UserEE_ER_XREF_ID are strings, while Sub_Ee_Er_XrefId is an int, so
        /// values copied between them need converting.
        /// </summary>
        public string Ee_Er_XrefId { get; set; }
        public string UserEE_ER_XREF_ID { get; set; }
        public int Sub_Ee_Er_XrefId { get; set; }
        public string UID { get; set; }
        public string UserFirstName { get; set; }
        public string UserLastName { get; set; }
        public string AuthenticationID { get; set; }
        public int TimeZoneOffset { get; set; }
    }

    /// <summary>
    /// Values of UserSession.UserTypeId, from the user-type lookups in Settings.
    /// </summary>
    public enum UserType
    {
        /// <summary>
        /// Each value is a compile-time constant from Settings. Casting UserTypeId to UserType
        /// names it only when it equals one of these three values.
        /// </summary>
        Administartor = Settings.LU_USERTYPE_ADMIN,
        Approver = Settings.LU_USERTYPE_SUP,
        Staff = Settings.LU_USERTYPE_EE
    }

    public class Login
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string DeviceId { get; set; }
    }

    /// <summary>
    /// An empty type, so an instance carries no data.
    /// </summary>
    public class LoginByBiometrics
    {
    }

    public class UserSignOut
    {
    }

    public class PushDevice
    {
        public int ActiveFlag { get; set; }
        public int ApplicationId { get; set; }
        /// <summary>
        /// CreateDate is a non-nullable DateTime, so when it is left unset it holds
        /// DateTime.MinValue.
        /// </summary>
        public DateTime CreateDate { get; set; }
        public int DeviceType { get; set; }
        public string DeviceId { get; set; }
        public int UsersId { get; set; }
        public string Token { get; set; }
    }
}

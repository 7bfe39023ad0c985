/*
 * Request types for inbox, account and password recovery calls. Most derive from RequestBase to
 * get UserId. Those that override ToString render their fields as a URL query string beginning
 * with "?". String values pass through Uri.EscapeDataString, with null replaced by an empty
 * string, while integers go in unescaped. Types without an override return only the default type
 * name from ToString.
 */
using System;

namespace Peldevia.myleave.SharedLib.Services
{
    public class InboxRequest : RequestBase
    {
        public string Ee_Er_XrefId { get; set; }
        /// <summary>
        /// With Ee_Er_XrefId "a b" and UserId 7 this yields "?Ee_Er_XrefId=a%20b&amp;UserId=7";
        /// with null it yields "?Ee_Er_XrefId=&amp;UserId=7".
        /// </summary>
        public override string ToString() => $"?Ee_Er_XrefId={Uri.EscapeDataString(Ee_Er_XrefId ?? string.Empty)}&UserId={UserId}";
    }

    /// <summary>
    /// Not a RequestBase; its own UsersID is sent under the parameter name UserId.
    /// </summary>
    public class InboxDocRequest{
        public int CQID { get; set; }
        public int UsersID { get; set; }
        public override string ToString() => $"?CQID={CQID}&UserId={UsersID}";
    }

    public class TimeZoneOffsetRequest : RequestBase
    {
        public int TimeZoneOffset { get; set; }
        public override string ToString() => $"?TimeZoneOffset={TimeZoneOffset}&UserId={UserId}";
    }

    public class UpdatePasswordRequest : RequestBase
    {
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
        public override string ToString() => $"?OldPassword={Uri.EscapeDataString(OldPassword ?? string.Empty)}&NewPassword={Uri.EscapeDataString(NewPassword ?? string.Empty)}&UserId={UserId}";
    }

    /// <summary>
    /// Unlike the types above it has no ToString override, and neither do the next four.
    /// </summary>
    public class UpdateSecurityQuestionClause: RequestBase
    {
        public int g_SecurityQ { get; set; }
        public string NewSecurityA { get; set; }
    }

    public class UpdateLoginIDClauseRequest : RequestBase
    {
        public string g_hdNewLoginID { get; set; }
    }

    public class UpdateSecondaryEmailAddress : RequestBase
    {
        public string g_SecondaryEmail { get; set; }
    }

    public class UpdateCurrentPWdRequest : RequestBase
    {
        public string sCurrentPWD { get; set; }
    }

    public class UpdateLoginCodeRequest : RequestBase
    {
        public string verificationCode { get; set; }
    }

    /// <summary>
    /// Stands alone without UserId, so the query holds only UID.
    /// </summary>
    public class GetUserNameAvailabilityRequest 
    {
        public string UID { get; set; }
        public override string ToString() => $"?UID={Uri.EscapeDataString(UID ?? string.Empty)}";
    }

    public class GetNewVerificationCodeRequest : RequestBase
    {
        public string UID { get; set; }
        public override string ToString() => $"?UID={Uri.EscapeDataString(UID ?? string.Empty)}";
    }

    /// <summary>
    /// Inherits UserId but leaves it out of the query, as GetNewVerificationCodeRequest also does.
    /// </summary>
    public class VerifyUserSecurityCodeRequest : RequestBase
    {
        public string sVerificationCode { get; set; }
        public override string ToString() => $"?sVerificationCode={Uri.EscapeDataString(sVerificationCode ?? string.Empty)}";
    }

    public class UserPasswordRecoveryQuestion
    {
        public string Email { get; set; }

        public override string ToString() => $"?email={Uri.EscapeDataString(Email ?? string.Empty)}";
    }

    public class UserPasswordRecoveryAnswer : RequestBase
    {
        public string Answer { get; set; }

        public override string ToString() => $"?answer={Uri.EscapeDataString(Answer ?? string.Empty)}&UserId={UserId}";
    }



    /// <summary>
    /// Supplies UserId to the derived request types.
    /// </summary>
    public class RequestBase
    {
        public int UserId { get; set; }
    }
}

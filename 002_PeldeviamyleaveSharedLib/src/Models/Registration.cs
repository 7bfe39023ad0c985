/*
 * Holds the data shapes for registering, setting up and recovering an account. These are the API
 * registration request and response, the state kept between the register steps, a second register
 * payload, the account details submitted, the password rules, and the recovery lookup and answer
 * results. All of them hold data only, and no member has logic, so any checking or conversion
 * happens where they are filled or read.
 */
using System.Collections.Generic;

namespace Peldevia.myleave.SharedLib.Models
{
    /// <summary>
    /// Registration state kept in Settings.RegistrationSession between the two register steps.
    /// </summary>
    public class EmployeeSessionRegistration
    {
        /// <summary>
        /// The int ids read 0 and the bools read false until they are set, so an untouched session
        /// shows no flags set.
        /// </summary>
        public int clientId { get; set; }
        public int Erid { get; set; }
        public string Ee_er_xrefid { get; set; }
        public string EEXID { get; set; }
        public int EmployeeId { get; set; }
        public string CompanyEeId { get; set; }
        /// <summary>
        /// Dob is a plain string, so its format is whatever the step that fills it writes.
        /// </summary>
        public string Dob { get; set; }
        /// <summary>
        /// Kept as a string so that leading zeros survive, e.g. "0123".
        /// </summary>
        public string SocialLastFour { get; set; }
        public string Zip { get; set; }
        public bool IsSupervisor { get; set; }
        public bool IsClientSSOOnly { get; set; }
        public bool IsMyLeaveEnabled { get; set; }
        public bool IsEEEnabled { get; set; }
        public bool IsSupEnabled { get; set; }
        public bool IsValidUser { get; set; }
        public bool IsAlreadyRegistered { get; set; }
        public bool HasWorkEmail { get; set; }
        public string Msg { get; set; }
        public string WorkEmail { get; set; }
    }

    /// <summary>
    /// IsReRegistration defaults to false when the caller does not set it.
    /// </summary>
    public class APIRegistrationRequest
    {
        public string LastName { get; set; }
        public string CompanyEEId { get; set; }
        /// <summary>
        /// DOB and Last4SSN are strings, so any date format or leading zeros stay as given.
        /// </summary>
        public string DOB { get; set; }
        public string Last4SSN { get; set; }
        public string EmailAddress { get; set; }
        public bool IsReRegistration { get; set; }
        public string RegistrationCode { get; set; }
    }

    public class APIRegistrationResponse
    {
        /// <summary>
        /// The int fields read 0 and the bools false when the response leaves them out.
        /// </summary>
        public int CfgClientId { get; set; }
        public int ErId { get; set; }
        /// <summary>
        /// Carries two EEXID strings, single and multi, while EmployeeSessionRegistration keeps
        /// just one EEXID.
        /// </summary>
        public string SingleEEXID { get; set; }
        public string MultiEEXID { get; set; }
        public int EmployeeId { get; set; }
        public string CompanyEEId { get; set; }
        public string DOB { get; set; }
        public string Last4SSN { get; set; }
        public string Zip { get; set; }
        public bool IsSupervisor { get; set; }
        public bool IsClientSSOOnly { get; set; }
        public bool IsMyLeaveEnabled { get; set; }
        public bool IsEmployeeEnabled { get; set; }
        public bool IsSupervisorEnabled { get; set; }
        public bool IsValidUser { get; set; }
        public bool IsAlreadyRegistered { get; set; }
        public bool HasWorkEmail { get; set; }
        public string Msg { get; set; }
        public string WorkEmail { get; set; }
    }

    /// <summary>
    /// A second registration payload with its own names for the same kinds of value: sdigits, EeId
    /// and bReregistration.
    /// </summary>
    public class RegisterRequest
    {
        public string LastName { get; set; }
        public string DateOfBirth { get; set; }
        public string EmailAddress { get; set; }
        public string sdigits { get; set; }
        public string EeId { get; set; }
        public string RegistrationCode { get; set; }
        public bool bReregistration { get; set; }
    }

    /// <summary>
    /// Holds the account details to save: the emails, the chosen security question id and its
    /// answer, the password in PWD, and the user's ids.
    /// </summary>
    public class SecureUser
    {
        public string EmailAddress { get; set; }
        public string SecondaryEmailAddress { get; set; }
        public int SecurityQId { get; set; }
        public string SecurityAnswer { get; set; }
        public string PWD { get; set; }
        public int EeId { get; set; }
        public string EeErXrefId { get; set; }
        public int CfgClientId { get; set; }
        public int ErId { get; set; }
    }

    public class PasswordPolicies
    {
        /// <summary>
        /// Holds one string per password rule; the list is null until it is set.
        /// </summary>
        public List<string> PwdPolicies { get; set; }
    }

    /// <summary>
    /// The result of looking up a user for password recovery: whether the id was valid, a message,
    /// the security question and the user's id.
    /// </summary>
    public class UserPasswordRecoveryState
    {
        public bool IsbValidUID { get; set; }
        public string Message { get; set; }
        public string Question { get; set; }
        public int UserId { get; set; }
    }

    /// <summary>
    /// The result of checking a recovery answer, with an error message alongside.
    /// </summary>
    public class UserPasswordRecoveryAnswerReponse
    {
        public bool IsValidAnswer { get; set; }
        public string ErrorMessage { get; set; }
    }
}

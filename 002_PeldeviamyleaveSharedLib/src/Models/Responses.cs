/*
 * Holds plain result and lookup shapes: action outcomes, contact emails, feedback, account balance
 * rows, account dates and hours, upload limits, lookup items and requests, and work schedules.
 * Nullable members stay null when a value is absent, rather than reading as zero.
 */
using System;
using System.Collections.Generic;

namespace Peldevia.myleave.SharedLib.Models
{
    public class ActionresponseStates
    {
        /// <summary>
        /// IsSuccessful defaults to false, so a result that never sets it reads as a failure.
        /// </summary>
        public bool IsSuccessful { get; set; }
        public string Msg { get; set; }
    }

    public class UserContactEmails
    {
        public string PersonalEmail { get; set; }
        public string UserEmail { get; set; }
        public string WorkEmail { get; set; }
        public string UserSecondaryEmail { get; set; }
    }

    public class UserFeedback
    {
        public string Message { get; set; }
        public int UserId { get; set; }
        public string UserName { get; set; }
    }

    /// <summary>
    /// One benefit row of the account balance.
    /// </summary>
    public class AccountInfoData
    {
        public string m_COMP_AB_COL_BENEFITNAME { get; set; }
        public string m_COMP_AB_COL_TIMEPERIODTEXT { get; set; }
        public string m_COMP_AB_COL_USEDTIMEUNIT { get; set; }
        public string m_COMP_AB_COL_AVAILTIMEUNIT { get; set; }
        /// <summary>
        /// The time amounts are doubles, so fractional values such as 7.5 fit.
        /// </summary>
        public double m_COMP_AB_COL_USEDTIME { get; set; }
        public double m_COMP_AB_COL_PENDTIME { get; set; }
        public double m_COMP_AB_COL_MAXTIME { get; set; }
    }

    public class UserAccountInfoSmall
    {
        public DateTime? HireDate { get; set; }
        public DateTime? UpdateDate { get; set; }
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// The hours are nullable decimals, so sums stay exact and an absent value stays null
        /// rather than reading as 0.
        /// </summary>
        public decimal? HrsWorkedPast12Mo { get; set; }
        public decimal? HrsWorkedPastForState { get; set; }
    }

    /// <summary>
    /// Upload settings of the signed-in user; MaxFileSize is in kilobytes.
    /// </summary>
    public class Filegrouperclient
    {
        /// <summary>
        /// Null means no value was set; since the unit is kilobytes, 2048 here means 2 MB.
        /// </summary>
        public int? MaxFileSize { get; set; }
    }

    public class LookUpItem
    {
        public string Description { get; set; }
        public int ItemValue { get; set; }
    }

    public class APILookUpRequest
    {
        /// <summary>
        /// LookUpName is an int id, not a text name.
        /// </summary>
        public int LookUpName { get; set; }
    }

    public class APIConfigClientRequest
    {
        public string SID { get; set; }
        public int Ee_Er_XrefID { get; set; }
        public int UsersID { get; set; }
        public int ConfigClientName { get; set; }
    }

    public class LkupWorkSchedule
    {
        public int WorkScheduleId { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Hours of each day of two weeks, Sunday first.
    /// </summary>
    public class BaseWorkSchedule
    {
        public int WorkScheduleId { get; set; }
        /// <summary>
        /// Index 0 of each list is Sunday, so Week2[3] is the second week's Wednesday.
        /// </summary>
        public List<double> Week1 { get; set; }
        public List<double> Week2 { get; set; }
    }
}

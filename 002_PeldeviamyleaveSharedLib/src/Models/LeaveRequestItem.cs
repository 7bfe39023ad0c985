/*
 * Defines enums for leave status, option item kind and leave type, plus the leave request model.
 * The model is a plain set of settable properties with no logic of its own, so every derived or
 * total value in it must be set by the caller.
 */
using System;
using System.Collections.Generic;

namespace Peldevia.myleave.SharedLib.Models
{
    /// <summary>
    /// Each member has an explicit number, so reordering the list does not change any value already
    /// stored or sent.
    /// </summary>
    public enum LeaveStatus
    {
        Pending = 0,
        Incomplete = 1,
        Complete = 2,
        Denied = 3
    }

    public enum OptionItemType
    {
        Category = 0,
        Signout = 1,
        AppInfo = 2
    }

    /// <summary>
    /// LeaveRequestItem does not hold this enum. It carries the same choice as the IsContinuous
    /// flag and the DurationType int.
    /// </summary>
    public enum LeaveType
    {
        Continous = 0,
        Intermittent = 1
    }

    /// <summary>
    /// The leave request draft the three request steps fill in and SaveLeave sends.
    /// </summary>
    public class LeaveRequestItem
    {
        // Step 1
        public string SelectedPolicy { get; set; }
        public int ReferenceID { get; set; }
        public bool IsDisability { get; set; }
        public bool IsWorkInjury { get; set; }
        public string ReasonDesc { get; set; }
        /// <summary>
        /// Unset DateTime properties hold DateTime.MinValue, not null, and go into the request with
        /// that value.
        /// </summary>
        public DateTime EDCDate { get; set; }
        public string Comment { get; set; }
        public int CertReasonId { get; set; }
        public int CertRelationId { get; set; }
        public int CertRelatedQId { get; set; }
        public int AccountTypeId { get; set; }
        public string EeErXrefId { get; set; }
        public int ErId { get; set; }
        public int hdMode { get; set; }
        public int UserId { get; set; }
        // Step 2
        public int DurationType { get; set; }
        public bool IsContinuous { get; set; }
        public bool isUnknownLeave { get; set; }
        public DateTime ReqBegDate { get; set; }
        public DateTime ReqEndDate { get; set; }
        public string WorkScheduleType { get; set; }
        public string WorkScheduleTypeDesc { get; set; }
        public string PayCodeId1 { get; set; }
        /// <summary>
        /// Starts as an empty list, so days can be added without a null check. If none are added,
        /// it is still serialized as an empty array.
        /// </summary>
        public List<IntermittentSingleDay> aSelDates { get; set; } = new List<IntermittentSingleDay>();
        public int ReqDurationHour { get; set; }
        public int ReqDurationMinute { get; set; }
        /// <summary>
        /// Starts empty. Nothing in this class links it to the fourteen per-day g_WIR values below,
        /// which are set separately.
        /// </summary>
        public List<double> BiweeklySchedule { get; set; } = new List<double>();
        /// <summary>
        /// One value per weekday over two weeks, W1 then W2, each starting on Sunday.
        /// </summary>
        public double g_WIR_W1_Sun { get; set; }
        public double g_WIR_W1_Mon { get; set; }
        public double g_WIR_W1_Tue { get; set; }
        public double g_WIR_W1_Wed { get; set; }
        public double g_WIR_W1_Thu { get; set; }
        public double g_WIR_W1_Fri { get; set; }
        public double g_WIR_W1_Sat { get; set; }
        public double g_WIR_W2_Sun { get; set; }
        public double g_WIR_W2_Mon { get; set; }
        public double g_WIR_W2_Tue { get; set; }
        public double g_WIR_W2_Wed { get; set; }
        public double g_WIR_W2_Thu { get; set; }
        public double g_WIR_W2_Fri { get; set; }
        public double g_WIR_W2_Sat { get; set; }
        // Step 3
        public bool AdtnlInfoChangedFlag { get; set; }
        public int ReqDurationTypeId { get; set; }
        public double DurationWeeks { get; set; }
        public double DurationHours { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Zip { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Phone { get; set; }
        /// <summary>
        /// Stored, not computed. Nothing here adds up the seven W1 day values, so the caller sets
        /// this total and g_WIR_W2_Total to match the days.
        /// </summary>
        public double g_WIR_W1_Total { get; set; }
        public double g_WIR_W2_Total { get; set; }
        public int CreateModeId { get; set; }
        public bool SendLeaveRequestConfirmationEmailEnabled { get; set; }
        /// <summary>
        /// Four fixed address slots rather than a list. Any slot left unset is sent as null.
        /// </summary>
        public string ConfirmationEmailAddress1 { get; set; }
        public string ConfirmationEmailAddress2 { get; set; }
        public string ConfirmationEmailAddress3 { get; set; }
        public string ConfirmationEmailAddress4 { get; set; }
    }
}

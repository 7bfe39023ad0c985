/*
 * Holds one row that spans four levels, grouper, claim, review and dates, each with its own
 * prefixed columns and a count, and turns them into display strings. The read-only properties at
 * the end combine begin and end dates into MM/dd/yy ranges, build a duration label, swap the claim
 * description for a family-leave wording when the account type is 31, and map the review status to
 * user-facing text. They are computed on every read, so they follow the current field values;
 * DateDatesTime also reads a shared setting each time.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;

namespace Peldevia.myleave.SharedLib.Models
{
    public class LeaveItem
    {
        public int? HXLeaveGrouper_LvGrouperId { get; set; }

        public string HXLeaveGrouper_Description { get; set; }

        public string HXLeaveGrouper_HasAdviceToPayRecords { get; set; }

        /// <summary>
        /// The approved, pending, disability and benefit totals each come in calendar days, hours
        /// and weeks as nullable decimals, so a missing value stays null rather than 0.
        /// </summary>
        public decimal? HXLeaveGrouper_TotalCalDaysApproved { get; set; }

        public decimal? HXLeaveGrouper_TotalHoursApproved { get; set; }

        public decimal? HXLeaveGrouper_TotalWeeksApproved { get; set; }

        public decimal? HXLeaveGrouper_TotalCalDaysPending { get; set; }

        public decimal? HXLeaveGrouper_TotalHoursPending { get; set; }

        public decimal? HXLeaveGrouper_TotalWeeksPending { get; set; }

        public decimal? HXLeaveGrouper_TotalDisabilityCalDaysApproved { get; set; }

        public decimal? HXLeaveGrouper_TotalDisabilityHoursApproved { get; set; }

        public decimal? HXLeaveGrouper_TotalDisabilityWeeksApproved { get; set; }

        public decimal? HXLeaveGrouper_TotalDisabilityCalDaysPending { get; set; }

        public decimal? HXLeaveGrouper_TotalDisabilityHoursPending { get; set; }

        public decimal? HXLeaveGrouper_TotalDisabilityWeeksPending { get; set; }

        public decimal? HXLeaveGrouper_TotalBenefitTimeHours { get; set; }

        public decimal? HXLeaveGrouper_TotalBenefitTimeWeeks { get; set; }

        public decimal? HXLeaveGrouper_TotalBenefitTimeCalDays { get; set; }

        public decimal? HXLeaveGrouper_MaxLeaveTime { get; set; }

        /// <summary>
        /// Unit for MaxLeaveTime kept as free text; nothing here converts between units.
        /// </summary>
        public string HXLeaveGrouper_MaxLeaveTimeUnit { get; set; }

        public byte? HXLeaveGrouper_RelatedToDisabilityFlag { get; set; }

        public byte? HXLeaveGrouper_RelatedToWCFlag { get; set; }

        public DateTime? HXLeaveGrouper_LatestClosedDate { get; set; }

        public string HXLeaveGrouper_DisabilityPlan { get; set; }

        public int? LVGROUPERCOUNT { get; set; }

        public int? HXLeaveClaim_LvClaimId { get; set; }

        public DateTime? HXLeaveClaim_BeginDate { get; set; }

        public DateTime? HXLeaveClaim_EndDate { get; set; }

        public string HXLeaveClaim_Description { get; set; }

        public int? HXLeaveClaim_Status { get; set; }

        public string HXLeaveClaim_StatusDesc { get; set; }

        /// <summary>
        /// Non-nullable, unlike the claim's begin and end dates, so it holds DateTime.MinValue
        /// until assigned.
        /// </summary>
        public DateTime HXLeaveClaim_StatusDate { get; set; }

        public int? HXLeaveClaim_AccountTypeId { get; set; }

        public string HXLeaveClaim_ExternalClaimId { get; set; }

        public string HXLeaveClaim_AllDatesAndReviewsCancelled { get; set; }

        public string HXLeaveClaim_AccountLongDescription { get; set; }

        public int? LVCLAIMCOUNT { get; set; }

        public int? HXLeaveReview_LvReviewId { get; set; }

        public short? HXLeaveReview_ReviewNumber { get; set; }

        public DateTime? HXLeaveReview_BeginDate { get; set; }

        public DateTime? HXLeaveReview_EndDate { get; set; }

        public decimal? HXLeaveReview_DurationHours { get; set; }

        public DateTime? HXLeaveReview_CertDueDate1 { get; set; }

        public DateTime? HXLeaveReview_CertReceivedDate { get; set; }

        public int? HXLeaveReview_Status { get; set; }

        public int? HXLeaveReview_Substatus { get; set; }

        public string HXLeaveReview_StatusDesc { get; set; }

        public string HXLeaveReview_SubStatusDesc { get; set; }

        public DateTime? HXLeaveReview_StatusDate { get; set; }

        public int? HXLeaveReview_AccountTypeId { get; set; }

        public string HXLeaveReview_ReasonDesc { get; set; }

        public string HXLeaveReview_RelationDesc { get; set; }

        public int? HXLeaveReview_LvDurationTypeId { get; set; }

        public string HXLeaveReview_LvDurationTypeIdDescription { get; set; }

        public string HXLeaveReview_RelatedToWC { get; set; }

        public string HXLeaveReview_RelatedToDisability { get; set; }

        public string HXLeaveReview_LeaveCategoryDesc { get; set; }

        public string HXLeaveReview_ReasonForLeave { get; set; }

        public string HXLeaveReview_CaringFor { get; set; }

        public string HXLeaveReview_HasDocumentsAttached { get; set; }

        public int? HXLeaveReview_DisabilityMGMTRecord { get; set; }

        public string HXLeaveReview_FreqText { get; set; }

        public string HXLeaveReview_DurationText { get; set; }

        public string HXLeaveReview_HasHighLevelReview { get; set; }

        public string HXLeaveReview_CertMGMTFlag { get; set; }

        public int? LVREVIEWCOUNT { get; set; }

        public int? HXLeaveDates_LvDatesId { get; set; }

        public DateTime? HXLeaveDates_BeginDate { get; set; }

        public DateTime? HXLeaveDates_EndDate { get; set; }

        public decimal? HXLeaveDates_DurationHours { get; set; }

        public decimal? HXLeaveDates_DurationWeeks { get; set; }

        public int? HXLeaveDates_Status { get; set; }

        public string HXLeaveDates_StatusDesc { get; set; }

        public int? HXLeaveDates_SubStatus { get; set; }

        public string HXLeaveDates_SubStatusDesc { get; set; }

        public DateTime? HXLeaveDates_StatusDate { get; set; }

        public string HXLeaveDates_Reason { get; set; }

        public int? HXLeaveDates_AccountTypeId { get; set; }

        public string HXLeaveDates_Intermittent { get; set; }

        public string HXLeaveDates_RelatedToWC { get; set; }

        public string HXLeaveDates_RelatedToDisability { get; set; }

        public byte? HXLeaveDates_OverAllCoverageCode { get; set; }

        public int? HXLeaveDates_LvReviewId { get; set; }

        public int? HXLeaveDates_LvReviewNumber { get; set; }

        public string HXLeaveDates_IntReason { get; set; }

        /// <summary>
        /// Read by HXLeaveReview_StatusDescRewrote to choose between "Certified" and "Provisionally
        /// Certified".
        /// </summary>
        public int? LVDATESCOUNT { get; set; }






        public string CountOfDate { get; set; }

        public string DurationTypeText
        {
            get
            {
                // "Continuous" and "Reduced Schedule" come back unchanged even when frequency text
                // exists; the match is exact and case-sensitive.
                if (HXLeaveReview_LvDurationTypeIdDescription == "Continuous" ||
                    HXLeaveReview_LvDurationTypeIdDescription == "Reduced Schedule")
                {
                    return HXLeaveReview_LvDurationTypeIdDescription;
                }

                // Both texts must be non-empty for the combined form; otherwise only the
                // description comes back, which may itself be null.
                if (string.IsNullOrEmpty(HXLeaveReview_FreqText) || string.IsNullOrEmpty(HXLeaveReview_DurationText))
                    return HXLeaveReview_LvDurationTypeIdDescription;

                // Example: description X, frequency F and duration D give "X: F/D"; a null
                // description gives ": F/D", since string concatenation treats null as empty.
                return HXLeaveReview_LvDurationTypeIdDescription
                    + ": " + HXLeaveReview_FreqText + "/" + HXLeaveReview_DurationText;
            }
        }

        /// <summary>
        /// Returns "(No Dates)" when either review date is null or default(DateTime), otherwise
        /// "MM/dd/yy - MM/dd/yy"; the claim and dates ranges below use "-" instead.
        /// </summary>
        public string CombineDateReview => HXLeaveReview_BeginDate.GetValueOrDefault() == default(DateTime) || HXLeaveReview_EndDate.GetValueOrDefault() == default(DateTime) ? "(No Dates)" : HXLeaveReview_BeginDate.Value.ToString("MM/dd/yy") + " - " + HXLeaveReview_EndDate.Value.ToString("MM/dd/yy");

        public string HXLeaveClaim_DescriptionClean {
            get {
                // Only account type 31 uses the fixed family-leave wording plus the review
                // relation; a null relation leaves the text ending in "- ". A null or any other id
                // returns the raw claim description.
                if (HXLeaveClaim_AccountTypeId == 31)
                {
                    return "Family Medical Leave - " +
                        HXLeaveReview_RelationDesc;
                }
                return HXLeaveClaim_Description;
            }
        }

        /// <summary>
        /// Same rule as CombineDateReview, but the placeholder is "-".
        /// </summary>
        public string CombineDateClaim => HXLeaveClaim_BeginDate.GetValueOrDefault() == default(DateTime) || HXLeaveClaim_EndDate.GetValueOrDefault() == default(DateTime) ? "-" : HXLeaveClaim_BeginDate.Value.ToString("MM/dd/yy") + " - " + HXLeaveClaim_EndDate.Value.ToString("MM/dd/yy");

        /// <summary>
        /// Formats the dates-level range by the same rule, with "-" when either date is missing.
        /// </summary>
        public string CombimeDateDates => HXLeaveDates_BeginDate.GetValueOrDefault() == default(DateTime) || HXLeaveDates_EndDate.GetValueOrDefault() == default(DateTime) ? "-" : HXLeaveDates_BeginDate.Value.ToString("MM/dd/yy") + " - " + HXLeaveDates_EndDate.Value.ToString("MM/dd/yy");

        /// <summary>
        /// Reads Settings.dynamicSettings.DURATION_UNIT on every access: exactly "W" selects weeks,
        /// and any other value selects hours. The chosen duration must have a value, since .Value
        /// on a null nullable throws InvalidOperationException. The "n" format adds group
        /// separators and two decimals, so 1234.5 hours shows as "1,234.50 hours" in an en-US
        /// culture.
        /// </summary>
        public string DateDatesTime => Settings.dynamicSettings.DURATION_UNIT == "W" ?
            HXLeaveDates_DurationWeeks.Value.ToString("n") + " weeks"
            : HXLeaveDates_DurationHours.Value.ToString("n") + " hours";

        public string HXLeaveReview_StatusDescRewrote
        {
            get
            {
                // Matches the review status text exactly and case-sensitively; null or any
                // unlisted value yields "unknown".
                switch (HXLeaveReview_StatusDesc)
                {
                    case "Pending":
                        return "Designation Pending";
                    case "Incomplete":
                        return "Documentation Incomplete";
                    case "Complete":
                        // Complete splits on LVDATESCOUNT: any non-zero count gives "Certified",
                        // zero gives "Provisionally Certified", and a null count throws
                        // InvalidOperationException from .Value.
                        return LVDATESCOUNT.Value != 0 ? "Certified" : "Provisionally Certified";
                    case "Denied":
                        return "Denied";
                    case "Canceled":
                        return "Canceled";
                    default:
                        return "unknown";
                }
            }
        }

        public string ReviewIndex { get; set; }
    }
}

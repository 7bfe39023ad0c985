/*
 * Holds one leave-dates record as nullable columns and builds a single display string for its date
 * range.
 */
using System;
using System.Collections.Generic;

namespace Peldevia.myleave.SharedLib.Models
{
    public class LeaveDates
    {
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
        /// If either date is null or equals default(DateTime), the result is "(No Dates)";
        /// otherwise both dates are formatted MM/dd/yy and joined with " - ". The "/" in that
        /// format is the current culture's date separator, so output can differ by locale.
        /// LeaveItem builds the same range with "-" as its placeholder.
        /// </summary>
        public string CombimeDate => HXLeaveDates_BeginDate.GetValueOrDefault() == default(DateTime) ||
            HXLeaveDates_EndDate.GetValueOrDefault() == default(DateTime) ? "(No Dates)"
            : HXLeaveDates_BeginDate.Value.ToString("MM/dd/yy") + " - " +
            HXLeaveDates_EndDate.Value.ToString("MM/dd/yy");
    }
}

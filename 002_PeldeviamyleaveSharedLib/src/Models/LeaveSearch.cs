/*
 * Groups LeaveItem rows under claim-level headers for a search view. ItemGroup<T> is a titled
 * list, and LeaveItemGroupedItem extends it with LeaveItem entries plus the claim fields, review
 * relation and review dates shown in the header, deriving a description, a date range and an icon
 * from them. LeaveItemGroupedReviewDates carries only a claim's begin and end dates.
 */
using System;
using System.Collections.Generic;

namespace Peldevia.myleave.SharedLib.Models
{
    public class LeaveItemGroupedReviewDates
    {

        public DateTime? HXLeaveClaim_BeginDate { get; set; }

        public DateTime? HXLeaveClaim_EndDate { get; set; }
    }

    public class LeaveItemGroupedItem : ItemGroup<LeaveItem>
    {

        public int? HXLeaveClaim_LvClaimId { get; set; }

        public DateTime? HXLeaveClaim_BeginDate { get; set; }

        public DateTime? HXLeaveClaim_EndDate { get; set; }

        public string HXLeaveClaim_Description { get; set; }

        public int? HXLeaveClaim_Status { get; set; }

        public string HXLeaveClaim_StatusDesc { get; set; }

        public DateTime HXLeaveClaim_StatusDate { get; set; }

        public int? HXLeaveClaim_AccountTypeId { get; set; }

        public string HXLeaveClaim_ExternalClaimId { get; set; }

        public string HXLeaveClaim_AllDatesAndReviewsCancelled { get; set; }

        public string HXLeaveClaim_AccountLongDescription { get; set; }

        public int? LVCLAIMCOUNT { get; set; }

        public string HXLeaveReview_RelationDesc { get; set; }

        public DateTime? HXLeaveReview_BeginDate { get; set; }

        public DateTime? HXLeaveReview_EndDate { get; set; }

        public string CountOfDate { get; set; }


        public string HXLeaveClaim_DescriptionClean
        {
            get
            {
                // Same rule as LeaveItem: 31 gives the family-leave wording with the relation
                // text, and anything else gives the raw description.
                if (HXLeaveClaim_AccountTypeId == 31)
                {
                    return "Family Medical Leave - " +
                        HXLeaveReview_RelationDesc;
                }
                return HXLeaveClaim_Description;
            }
        }

        /// <summary>
        /// Unlike LeaveItem.CombineDateClaim, which shows "-", a missing or default date here gives
        /// "(No Dates)".
        /// </summary>
        public string CombineDateClaim => HXLeaveClaim_BeginDate.GetValueOrDefault() == default(DateTime) || HXLeaveClaim_EndDate.GetValueOrDefault() == default(DateTime) ? "(No Dates)" : HXLeaveClaim_BeginDate.Value.ToString("MM/dd/yy") + " - " + HXLeaveClaim_EndDate.Value.ToString("MM/dd/yy");

        public string LeaveTypeIcon
        {
            get
            {
                // A null id fails both lifted comparisons and gets the other-leave icon; 31, zero
                // or negatives get the fmla icon.
                if (HXLeaveClaim_AccountTypeId == 31 || HXLeaveClaim_AccountTypeId <= 0)
                    return "res:fmla_icon_v1_3";
                return "res:otherleave_icon_v1_3";
            }
        }
    }

    public class ItemGroup<T>
    {
        public string Title { get; set; }

        /// <summary>
        /// Not initialised, so Items is null until a list is assigned.
        /// </summary>
        public List<T> Items { get; set; }
    }
}

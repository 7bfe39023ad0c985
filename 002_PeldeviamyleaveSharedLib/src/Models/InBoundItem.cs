/*
 * Holds one intake record's nullable ids, requested dates and duration alongside ready-made
 * display strings, and derives an icon resource key from AccountTypeId.
 */
using System;

namespace Peldevia.myleave.SharedLib.Models
{
    public class InBoundItem
    {

        public int? CertRelationId { get; set; }

        public int? AccountTypeId { get; set; }

        public int? CertReasonId { get; set; }

        public DateTime? ReqBegDate { get; set; }

        public DateTime? ReqEndDate { get; set; }

        public decimal? ReqDurationHours { get; set; }

        public int? WebIntakeReviewId { get; set; }

        public int? WebIntakeDatesId { get; set; }

        public int? CreateByUsersId { get; set; }

        public string CertReasonDesc { get; set; }

        public string AccountTypeDESC { get; set; }

        public string CertReasonDESC { get; set; }

        public string CertRelationDESC { get; set; }

        public string StatusDesc { get; set; }

        public string LeaveTypeAndRelationship { get; set; }

        public string CombineDate { get; set; }

        public string HoursTimeText { get; set; }
        public string LeaveTypeIcon
        {
            get
            {
                // A null AccountTypeId fails both tests, since lifted comparisons with null are
                // false, so it gets the other-leave icon; 31, zero or any negative id gets the
                // fmla icon.
                if (AccountTypeId == 31 || AccountTypeId <= 0)
                    return "res:fmla_icon_v1_3";
                return "res:otherleave_icon_v1_3";
            }
        }

    }
}

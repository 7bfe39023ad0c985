/*
 * Request body of filters for a leave history query: employee and employer IDs, a client ID,
 * several include or exclude flags, a leave type code and an optional date period.
 */
using Peldevia.myleave.SharedLib.ViewModels;
using System;

namespace Peldevia.myleave.SharedLib.Services
{
    public class LeaveHistoryRequest: RequestBase
    {
        public int UserId { get; set; }
        public string m_EEXID { get; set; }
        public int m_ErId { get; set; }
        public int m_CfgClientId { get; set; }
        public bool m_bFilterClosedLvGroupers { get; set; }
        public bool m_bFilterClosedCancelledLvClaims { get; set; }
        public int m_enFilterLeaveType { get; set; }
        public bool m_bFilterCancelledLvDates { get; set; }
        public bool m_bFilterSpecificPeriod { get; set; }
        /// <summary>
        /// Begin and end of the specific period; left unset, each stays DateTime.MinValue.
        /// </summary>
        public DateTime m_dFilterSpecificPeriod_BeginDate { get; set; }
        public DateTime m_dFilterSpecificPeriod_EndDate { get; set; }
        public DateTime LATESTLvClaimClosedDate { get; set; }
        public bool m_bFilterCancelledAdministrativeLvReview { get; set; }
        public bool m_bFilterCancelledDuplicateLvReview { get; set; }
    }


}

/*
 * Describes one queued communication for an inbox view, with ids, descriptions, employee name,
 * open and sent times, and an icon key derived from AccountTypeId.
 */
using Newtonsoft.Json;
using System;

namespace Peldevia.myleave.SharedLib.Models
{
    public class LeaveItemInbox
    {
        public int CommQueueId { get; set; }
        public int CommTemplateId { get; set; }
        public int TextDataId { get; set; }
        public string LongDescription { get; set; }
        public string Description { get; set; }
        public string DisplayDescription { get; set; }
        public int EditorInUseByUsersId { get; set; }
        public bool EEWorkFlag { get; set; }   //bit
        public bool AllContact1Flag { get; set; }  //bit
        public string LkupOrgLevel1ToCcBcc { get; set; }
        /// <summary>
        /// A byte, so only values 0 to 255 fit.
        /// </summary>
        public Byte StatusCode { get; set; }
        public string EE_Lastname { get; set; }
        public string EE_Firstname { get; set; }
        public int CommMyLeaveOutputID { get; set; }
        public DateTime? OpenDate { get; set; }
        public DateTime? SentDate { get; set; }
        public string LeaveTypeImage { get; set; }

        public int AccountTypeId { get; set; }
        public string LeaveTypeIcon
        {
            get
            {
                // Only 31 gets the fmla icon; because AccountTypeId is a non-nullable int, zero or
                // negative ids get the other-leave icon here, unlike InBoundItem and
                // LeaveItemGroupedItem.
                if (AccountTypeId == 31 )
                {
                    return "res:fmla_icon_v1_3";
                }else
                {
                    return "res:otherleave_icon_v1_3";
                }
            }
        }
    }
}

/*
 * Describes one inbox message with ids, type and status codes, and keeps its creation, archive and
 * duration dates as ready-formatted strings that nothing here parses.
 */
namespace Peldevia.myleave.SharedLib.Models
{
    public class LeaveInboxItem
    {
        public int LeaveInboxItemId { get; set; }
        public int LeaveType { get; set; }
        public string MessageTitle { get; set; }
        public string CreationDate { get; set; }
        public string ArchivedDate { get; set; }

        public int Id { get; set; }
        public string Duration { get; set; }
        public string DurationStartDate { get; set; }
        public string DurationEndDate { get; set; }
        public int Status { get; set; }
        public int LeaveDurationType { get; set; }
        public string pathToFile { get; set; }

    }
}

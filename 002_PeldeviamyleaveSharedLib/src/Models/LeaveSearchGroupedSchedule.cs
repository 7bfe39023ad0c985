/*
 * Models schedule rows: LeaveScheduleDay holds one day's hours as text with weekend and total
 * flags, and LeaveScheduleWeek pairs a day name with two weeks' values.
 */
namespace Peldevia.myleave.SharedLib.Models
{
    public class LeaveScheduleDay
    {
        public bool IsWeekend { get; set; }
        public string DayNameSys { get; set; }
        public string DayName { get; set; }
        public string Hours { get; set; }
        public string WeekId { get; set; }
        public bool IsTotal { get; set; }
    }

    public class LeaveScheduleWeek
    {
        public string DayName { get; set; }
        public string WeekOne { get; set; }
        public string WeekTwo { get; set; }
    }
}

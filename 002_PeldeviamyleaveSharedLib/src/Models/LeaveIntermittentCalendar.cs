/*
 * Internal, so visible only inside this assembly; pairs a request day with its requested time in
 * minutes and in hours.
 */
using System;

namespace Peldevia.myleave.SharedLib.Models
{
    internal class LeaveIntermittentCalendar
    {
        public int LeaveItemId { get; set; }
        public int LeaveIntermittentId { get; set; }
        public double RequesTimeInMin { get; set; }
        public double RequestTimeInHrs { get; set; }
        public DateTime RequestDay { get; set; }
    }
}

/*
 * Describes one day of an intermittent request, computing fractional hours and weeks from whole
 * hours and selected minutes.
 */
using System;

namespace Peldevia.myleave.SharedLib.Models
{
    public class IntermittentSingleDay
    {
        public DateTime RequestStartDay { get; set; }
        public DateTime RequestEndDay { get; set; }

        public int DurationHours { get; set; }
        /// <summary>
        /// Example: 3 hours with 45 selected minutes gives 3.75.
        /// </summary>
        public double DurationHoursMinutes => DurationHours + SelectedMinutes / 60d;
        /// <summary>
        /// Hours over 168, the hours in a week, ignoring minutes; zero or negative hours yield 0.
        /// </summary>
        public double DurationWeek => DurationHours > 0 ? DurationHours / 168d : 0d;

        public int SelectedMinutes { get; set; }
        public int IntReasonTypeId { get; set; }
        public string IntReasonTypeText { get; set; }
        public string TimeAsString { get; set; }
        public int Index { get; set; }
    }
}

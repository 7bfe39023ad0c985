using System;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using MvvmCross.Commands;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    /// <summary>
    /// Hours per weekday of a two-week work schedule, as typed. They start from the draft's
    /// schedule and go back to it on close; day i of the two weeks starts on a Sunday.
    /// </summary>
    public class WorkScheduleOtherViewModel<TParam> : BaseViewModel
    {
        public WorkScheduleOtherViewModel()
        {
            var hours = Settings.CurrentLeaveRequest.BiweeklySchedule;
            for (int i = 0; i < 14; i++)
                Box(i).SetValue(this, i < hours.Count ? hours[i].ToString() : "");
        }

        PropertyInfo Box(int i) => GetType().GetProperty("Week_" + (DayOfWeek)(i % 7) + "_W" + (i / 7 + 1) + "_TxtBox");

        // Returns to the step that opened this screen, not to the root as the base command does.
        public new ICommand CloseCommand => new MvxCommand(() =>
        {
            Settings.CurrentLeaveRequest.BiweeklySchedule = Enumerable.Range(0, 14).Select(i => double.TryParse((string)Box(i).GetValue(this), out var h) ? h : 0).ToList();
            Close(this);
        });

        public string Week_Sunday_W1_TxtBox { get; set; }
        public string Week_Monday_W1_TxtBox { get; set; }
        public string Week_Tuesday_W1_TxtBox { get; set; }
        public string Week_Wednesday_W1_TxtBox { get; set; }
        public string Week_Thursday_W1_TxtBox { get; set; }
        public string Week_Friday_W1_TxtBox { get; set; }
        public string Week_Saturday_W1_TxtBox { get; set; }
        public string Week_Sunday_W2_TxtBox { get; set; }
        public string Week_Monday_W2_TxtBox { get; set; }
        public string Week_Tuesday_W2_TxtBox { get; set; }
        public string Week_Wednesday_W2_TxtBox { get; set; }
        public string Week_Thursday_W2_TxtBox { get; set; }
        public string Week_Friday_W2_TxtBox { get; set; }
        public string Week_Saturday_W2_TxtBox { get; set; }
    }
}

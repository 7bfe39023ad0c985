/*
 * Adapts Android's DatePicker date-change callback to a .NET Action<DateTime>, turning each year,
 * month and day change into a DateTime passed to the delegate given at construction.
 */
using System;

namespace Peldevia.myleave.Droid.Fragments
{
    public class DatePickerChangeHandler : Java.Lang.Object, Android.Widget.DatePicker.IOnDateChangedListener
    {
        private Action<DateTime> selectionDate;

        public DatePickerChangeHandler(Action<DateTime> SelectionDate)
        {
            this.selectionDate = SelectionDate;
        }

        public void Dispose()
        {
            base.Dispose();
        }

        public void OnDateChanged(Android.Widget.DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // Android months run 0 to 11, so 1 is added: month index 0 becomes January (1).
            DateTime calendar = new DateTime(year, monthOfYear + 1, dayOfMonth);
            selectionDate(calendar);
        }
    }
}

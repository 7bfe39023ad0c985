/*
 * Shows a date picker dialog that opens on today's date and passes the chosen date to an action
 * supplied by the caller. It converts between Android's zero-based months and DateTime's one-based
 * months in both directions.
 */
using System;

using Android.App;
using Android.OS;
using Android.Widget;

namespace Peldevia.myleave.Droid.Fragments
{
    public class DatePickerFragment : DialogFragment,
                        DatePickerDialog.IOnDateSetListener
    {
        // TAG allows us to see what fragment is calling our listener
        public static readonly string TAG = "X:" + typeof(DatePickerFragment).Name.ToUpper();

        // initialize fragment with DatePicker dialog and OnDateSet with empty Action 
        private System.Action<DateTime> _dateSelectedHandler = delegate { };

        /// <summary>
        /// The action given here replaces the no-op default and is invoked directly from OnDateSet,
        /// so it must not be null.
        /// </summary>
        public static DatePickerFragment NewInstance(System.Action<DateTime> onDateSelected)
        {
            DatePickerFragment frag = new DatePickerFragment();
            frag._dateSelectedHandler = onDateSelected;
            return frag;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            System.DateTime currentDateTime = System.DateTime.Now;
            int year = currentDateTime.Year;
            // DatePickerDialog months run from 0 to 11, so March (Month 3) opens as 2.
            int month = currentDateTime.Month - 1;
            int day = currentDateTime.Day;
            
            DatePickerDialog dialog = new DatePickerDialog(Activity, this, year, month, day);
            dialog.Context.SetTheme(2);

            var bdPickerChangeHandler = new DatePickerChangeHandler(_dateSelectedHandler);

            dialog.DatePicker.Init(year, month, day, bdPickerChangeHandler);

            return dialog;
        }

        /// <summary>
        /// Reverses the month shift: monthOfYear 0 becomes January (1) and 11 becomes December
        /// (12).
        /// </summary>
        public void OnDateSet(global::Android.Widget.DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            var selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);

            _dateSelectedHandler(selectedDate);
        }
    }
}

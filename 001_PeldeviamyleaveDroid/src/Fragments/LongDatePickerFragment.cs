/*
 * Dialog fragment that opens a date picker at today's date and passes the chosen date, as a
 * DateTime, to the callback supplied through NewInstance.
 */
using Android.Content;
using Android.Runtime;
using Android.Widget;
using Android.App;
using System;

namespace Peldevia.myleave.Droid.Fragments
{
    public class LongDatePickerFragment : DialogFragment, DatePickerDialog.IOnDateSetListener
    {
        public static readonly string TAG = "X:" + typeof(DatePickerFragment).Name.ToUpper();
        /// <summary>
        /// Defaults to an empty delegate, so a fragment built without NewInstance ignores the
        /// selection instead of failing.
        /// </summary>
        Action<DateTime> _dateSelectedHandler = delegate { };

        public static LongDatePickerFragment NewInstance(Action<DateTime> onDateSelected)
        {
            var frag = new LongDatePickerFragment();
            frag._dateSelectedHandler = onDateSelected;
            return frag;
        }

        public override Dialog OnCreateDialog(Android.OS.Bundle savedInstanceState)
        {
            DateTime currently = DateTime.Now;
            int year = currently.Year;
            // Android's picker counts months from 0, so March (3) becomes 2 here, and OnDateSet
            // adds the 1 back.
            int month = currently.Month - 1;
            int day = currently.Day;

            DatePickerDialog dialog = new DatePickerDialog(Activity, 16973939, this, year, month, day);
            dialog.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent));

            
            return dialog;
        }

        /// <summary>
        /// Turns the picker's zero-based month back into a DateTime month before invoking the
        /// stored callback.
        /// </summary>
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            var selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            _dateSelectedHandler(selectedDate);
        }
    }
}

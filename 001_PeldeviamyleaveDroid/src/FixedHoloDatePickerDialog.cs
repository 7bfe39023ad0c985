using System;
using System.Linq;

using Android.Widget;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

using Java.Lang;
using Java.Lang.Reflect;

namespace Peldevia.myleave.Droid
{
    //Built-in DatePickerDialog have a bug on Android - “I can select something before the minimum date in a DatePickerDialog”.
    //It’s especially irritating on Android 7.0 – the spinner, which by default looks like a calendar, 
    //has been replaced by “blue/white/blue” spinner without a minimum value check.
    public class FixedHoloDatePickerDialog : DatePickerDialog
    {
        /// <summary>
        /// On API 24 only, swaps the picker's calendar delegate for the spinner delegate through
        /// reflection; every other version keeps the stock dialog.
        /// </summary>
        public FixedHoloDatePickerDialog(Context context, IOnDateSetListener listener,
            int year, int month, int dayOfMonth) :
            base(context, listener, year, month, dayOfMonth)
        {
            if (Build.VERSION.SdkInt == BuildVersionCodes.N)
            {
                DatePicker datePicker = null;
                Java.Lang.Reflect.Field delegateField = null;
                Java.Lang.Object oldDelegate = null;
                View[] oldViews = null;
                try
                {
                    //get reference to DatePickerDialog.mDatePicker
                    Java.Lang.Reflect.Field datePickerField = findField(Java.Lang.Class.FromType(typeof(DatePickerDialog)), Java.Lang.Class.FromType(typeof(DatePicker)), "mDatePicker");
                    datePicker = (DatePicker)datePickerField.Get(this);
                    Java.Lang.Class delegateClass = Java.Lang.Class.ForName("android.widget.DatePicker$DatePickerDelegate");

                    //get reference to DatePicker.mDelegate
                    delegateField = findField(Java.Lang.Class.FromType(typeof(DatePicker)), delegateClass, "mDelegate");

                    //save original delegate
                    oldDelegate = delegateField.Get(datePicker);

                    //determine if DatePicker.mDelegate is of type DatePickerSpinnerDelegate, i.e. OEM has customized framework
                    //QualifiedName: android.widget.DatePickerSpinnerDelegate
                    Java.Lang.Class spinnerDelegateClassType = Java.Lang.Class.ForName("android.widget.DatePickerSpinnerDelegate");
                    // When the delegate already is the spinner delegate, nothing is replaced.
                    if (!oldDelegate.GetType().Equals(spinnerDelegateClassType))
                    {
                        //define DatePickerSpinnerDelegate constructor, looked up before the picker is taken apart
                        Java.Lang.Reflect.Constructor constructor = spinnerDelegateClassType.GetDeclaredConstructor(
                            Java.Lang.Class.FromType(typeof(DatePicker)),
                            Java.Lang.Class.FromType(typeof(Context)),
                            Java.Lang.Class.FromType(typeof(IAttributeSet)),
                            Java.Lang.Class.FromType(typeof(int)),
                            Java.Lang.Class.FromType(typeof(int)));
                        // The constructor is not public, so it must be made accessible before it
                        // is invoked.
                        constructor.Accessible = true;

                        //must set DatePicker.mDelegate to null first because it will be checked and we'll get "Don't change the picker mode while it's showing" exception
                        delegateField.Set(datePicker, null);

                        //similarly, must first remove all views from dialog's main layout
                        //otherwise we'll get "The specified child already has a parent. You must call removeView() on the child's parent first" exception
                        oldViews = Enumerable.Range(0, datePicker.ChildCount).Select(datePicker.GetChildAt).ToArray();
                        datePicker.RemoveAllViews();

                        //invoke the constructor with reflection
                        Java.Lang.Object newDelegate = constructor.NewInstance(
                            datePicker,
                            context,
                            null,
                            global::Android.Resource.Attribute.DatePickerStyle,
                            0);

                        //set new delegate to DatePicker
                        delegateField.Set(datePicker, newDelegate);

                        //re-init DatePicker with config parameters
                        datePicker.Init(year, month, dayOfMonth, this);
                        datePicker.CalendarViewShown = false;
                        datePicker.SpinnersShown = true;
                    }
                }
                catch (System.Exception e)
                {
                    // Any reflection failure is swallowed, so the dialog falls back to the default
                    // picker instead of crashing; a picker already taken apart gets its delegate
                    // and views back.
                    System.Exception cause = e.InnerException;
                    if (oldViews != null)
                    {
                        delegateField.Set(datePicker, oldDelegate);
                        datePicker.RemoveAllViews();
                        foreach (View view in oldViews)
                            datePicker.AddView(view);
                    }
                }
            }
        }

        /// <summary>
        /// Returns an accessible declared field, trying the exact name first and then the first
        /// field of the wanted type; returns null if none is found.
        /// </summary>
        private Java.Lang.Reflect.Field findField(Java.Lang.Class objectClass, Java.Lang.Class fieldClass, string expectedName)
        {
            try
            {
                Java.Lang.Reflect.Field field = objectClass.GetDeclaredField(expectedName);
                field.Accessible = true;
                return field;
            }
            catch (Java.Lang.NoSuchFieldException)
            {
                // Perhaps the Android version changed the name of the field.
                // See if we can find a field of the expected type with different name.

                {
                    Java.Lang.Reflect.Field[] declaredFields = objectClass.GetDeclaredFields();
                    foreach (Java.Lang.Reflect.Field field in declaredFields)
                    {
                        // This compares the runtime class of the Field object itself, not the
                        // declared type of the field.
                        if (field.GetType().Equals(fieldClass))
                        {
                            field.Accessible = true;
                            return field;
                        }

                    }
                    return null;
                }
            }
        }

    }
}

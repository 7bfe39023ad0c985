/*
 * Listens for focus changes and switches on the view id for txtUsername and txtCompany. Both
 * branches only break, so a focus change leads to no action. Dispose only records that disposal
 * happened.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace Peldevia.myleave.Droid.Activities
{
    public class MyFocusChange : Java.Lang.Object, View.IOnFocusChangeListener
    {
        private bool disposedValue = false;
        public MyFocusChange() { }

        /// <summary>
        /// Implemented explicitly, so it can be called only through the View.IOnFocusChangeListener
        /// interface.
        /// </summary>
        void View.IOnFocusChangeListener.OnFocusChange(View v, bool hasFocus) {

            switch (v.Id) {
                case Resource.Id.txtUsername:
                    break;
            }

            switch (v.Id) {
                case Resource.Id.txtCompany:
                    break;
            }
        }

        /// <summary>
        /// The flag makes repeated calls do nothing after the first one.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (!disposedValue) {
                if (disposing) {
                }

                disposedValue = true;
            }
        }

        public void Dispose() {
            Dispose(true);
        }        
    }
}

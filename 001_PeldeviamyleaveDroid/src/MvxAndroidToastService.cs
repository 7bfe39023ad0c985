/*
 * Shows user-facing messages for the shared layer, either as a long toast or as a modal dialog
 * built from the my_dialog layout with an icon, a title, a text and one visible OK button. Each
 * dialog method repeats the same steps: create the Dialog, drop the window title, block
 * cancelling, set the layout, look up the views, fill them, wire OK and show. Some methods build
 * on the Context passed to the constructor; the others use the top activity that MvvmCross
 * resolves at call time. Error variants show the notif_error icon and also close on an outside
 * touch; the rest show notif_ok.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Widget;
using Android.App;
using MvvmCross.Platforms.Android;
using Peldevia.myleave.SharedLib.Services;

using MvvmCross.Plugin.Validation;

using MonoDroid.UniversalImageLoader;
using Android.Views;

namespace Peldevia.myleave.Droid
{
    public class MvxAndroidToastService : IMvxPeldeviaToastService, MvvmCross.Plugin.Validation.IMvxToastService
    {
        /// <summary>
        /// Context captured at construction. Toasts and the DisplayMessageWithTitle and
        /// DisplayCompletion dialogs are built on it rather than on the top activity.
        /// </summary>
        private readonly Context _context;
        public MvxAndroidToastService(Context context)
        {
            _context = context;
        }

        /// <summary>
        /// A long-duration toast that needs only the stored context, not an activity.
        /// </summary>
        public void DisplayToast(string message)
        {
            Toast.MakeText(_context, message, ToastLength.Long).Show();
        }


        /// <summary>
        /// Success-style dialog with a title from the caller; because back and outside touches are
        /// disabled, only OK, through Dismiss, closes it.
        /// </summary>
        public void DisplayMessageWithTitle(string title, string text)
        {
            var topActivity = MvvmCross.Mvx.Resolve<IMvxAndroidCurrentTopActivity>();
            Activity activity = topActivity.Activity;
            Dialog d = new Dialog(_context);
            // NoTitle removes the window title bar so the custom layout supplies its own title.
            d.RequestWindowFeature((int)WindowFeatures.NoTitle);
            // With cancelling disabled, the back key does not close the dialog.
            d.SetCancelable(false);
            d.SetCanceledOnTouchOutside(false);
            // my_dialog must contain dialog_image, dia_title, dia_desc, negative_button and
            // positive_button; FindViewById returns null for a missing id, and the setters below
            // would then throw.
            d.SetContentView(Resource.Layout.my_dialog);
            ImageView icon = d.FindViewById<ImageView>(Resource.Id.dialog_image);
            TextView tvTitle = d.FindViewById<TextView>(Resource.Id.dia_title);
            TextView tvText = d.FindViewById<TextView>(Resource.Id.dia_desc);
            Button btnCancel = d.FindViewById<Button>(Resource.Id.negative_button);
            Button btnOK = d.FindViewById<Button>(Resource.Id.positive_button);

            //dynamic data
            icon.SetImageResource(Resource.Drawable.notif_ok);
            tvTitle.Text = title;
            tvText.Text = text;

            // The lambda captures d, so each dialog's OK button dismisses only that dialog.
            btnOK.Click += (sender, e) =>
            {
                d.Dismiss();
            };
            // Invisible rather than Gone, so the hidden cancel button still takes up its place in
            // the layout and OK keeps its position.
            btnCancel.Visibility = ViewStates.Invisible;
            d.Show();

        }

        /// <summary>
        /// Shows a list of key/value errors as one block of text, on a dialog created on the
        /// activity from the MvvmCross top-activity lookup.
        /// </summary>
        public void DisplayErrors(List<KeyValuePair<string, string>> errors)
        {
            var topActivity = MvvmCross.Mvx.Resolve<IMvxAndroidCurrentTopActivity>();
            Activity activity = topActivity.Activity;
            // Created on the activity rather than on _context, so the dialog's window uses that
            // activity's token and theme.
            Dialog dialog = new Dialog(activity);
            dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            dialog.SetCancelable(false);
            // Unlike the message dialogs, error dialogs can be dismissed by touching outside them.
            dialog.SetCanceledOnTouchOutside(true);
            dialog.SetContentView(Resource.Layout.my_dialog);
            ImageView icon = dialog.FindViewById<ImageView>(Resource.Id.dialog_image);
            TextView tvTitle = dialog.FindViewById<TextView>(Resource.Id.dia_title);
            TextView tvText = dialog.FindViewById<TextView>(Resource.Id.dia_desc);

            Button btnCancel = dialog.FindViewById<Button>(Resource.Id.negative_button);
            Button btnOK = dialog.FindViewById<Button>(Resource.Id.positive_button);

            icon.SetImageResource(Resource.Drawable.notif_error);
            tvTitle.Text = "Error";
            tvText.Text = errors.Collect();
            // Line-break tags in the collected text become blank lines: "Name required<br>Date
            // invalid" shows as two lines with an empty line between them. Both the "<br />" and
            // "<br>" spellings are handled.
            tvText.Text = tvText.Text.Replace("<br />", System.Environment.NewLine + System.Environment.NewLine).Replace("<br>", System.Environment.NewLine + System.Environment.NewLine);

            btnOK.Click += (sender, e) =>
            {
                dialog.Dismiss();
            };
            btnCancel.Visibility = ViewStates.Invisible;

            dialog.Show();
        }

        /// <summary>
        /// Same error dialog, but the text comes from the validation plugin's Format call on the
        /// error collection.
        /// </summary>
        public void DisplayErrors(MvvmCross.Plugin.Validation.IErrorCollection errors)
        {
            var topActivity = MvvmCross.Mvx.Resolve<IMvxAndroidCurrentTopActivity>();
            Activity activity = topActivity.Activity;
            Dialog dialog = new Dialog(activity);
            dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            dialog.SetCancelable(false);
            dialog.SetCanceledOnTouchOutside(true);
            dialog.SetContentView(Resource.Layout.my_dialog);
            ImageView icon = dialog.FindViewById<ImageView>(Resource.Id.dialog_image);
            TextView tvTitle = dialog.FindViewById<TextView>(Resource.Id.dia_title);
            TextView tvText = dialog.FindViewById<TextView>(Resource.Id.dia_desc);

            Button btnCancel = dialog.FindViewById<Button>(Resource.Id.negative_button);
            Button btnOK = dialog.FindViewById<Button>(Resource.Id.positive_button);

            icon.SetImageResource(Resource.Drawable.notif_error);
            // Every error dialog gets the fixed English title "Error"; only the body text varies.
            tvTitle.Text = "Error";
            tvText.Text = errors.Format();

            btnOK.Click += (sender, e) =>
            {
                dialog.Dismiss();
            };
            btnCancel.Visibility = ViewStates.Invisible;

            dialog.Show();
        }

        /// <summary>
        /// Shows a single error string as it is, with no tag replacement, so any &lt;br&gt; markup
        /// appears literally.
        /// </summary>
        public void DisplayError(string error)
        {
            var topActivity = MvvmCross.Mvx.Resolve<IMvxAndroidCurrentTopActivity>();
            Activity activity = topActivity.Activity;
            Dialog dialog = new Dialog(activity);
            dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            dialog.SetCancelable(false);
            dialog.SetCanceledOnTouchOutside(true);
            dialog.SetContentView(Resource.Layout.my_dialog);
            ImageView icon = dialog.FindViewById<ImageView>(Resource.Id.dialog_image);
            TextView tvTitle = dialog.FindViewById<TextView>(Resource.Id.dia_title);
            TextView tvText = dialog.FindViewById<TextView>(Resource.Id.dia_desc);

            Button btnCancel = dialog.FindViewById<Button>(Resource.Id.negative_button);
            Button btnOK = dialog.FindViewById<Button>(Resource.Id.positive_button);

            icon.SetImageResource(Resource.Drawable.notif_error);
            tvTitle.Text = "Error";
            tvText.Text = error;         

            btnOK.Click += (sender, e) =>
            {
                dialog.Dismiss();
            };
            btnCancel.Visibility = ViewStates.Invisible;

            dialog.Show();
        }

        /// <summary>
        /// Private alternative built with AlertDialog.Builder: the title, message and icon go
        /// through AlertDialog's own setters after SetContentView, instead of filling the custom
        /// views.
        /// </summary>
        private void DisplayAlert(String title, String text)
        {
            var topActivity = MvvmCross.Mvx.Resolve<IMvxAndroidCurrentTopActivity>();
            Activity activity = topActivity.Activity;
            AlertDialog.Builder builder = new AlertDialog.Builder(activity);
            AlertDialog alert = builder.Create();
            alert.SetContentView(Resource.Layout.my_dialog);
            alert.SetTitle(title);
            alert.SetMessage(text);
            alert.SetIcon(Resource.Drawable.notif_error);

            // The empty handler still closes the alert, because AlertDialog buttons dismiss the
            // dialog when clicked.
            alert.SetButton("OK", new EventHandler<DialogClickEventArgs>((sender, e)
                => {
            }));
            alert.Show();
        }
        /// <summary>
        /// No top-activity lookup here: the dialog is built on the stored context, which is how
        /// PeldeviaBroadcastReceiver calls it with the receiver's context.
        /// </summary>
        public void DisplayCompletion(string title, string text)
        {

            Dialog d = new Dialog(_context);
            d.RequestWindowFeature((int)WindowFeatures.NoTitle);
            d.SetCancelable(false);
            d.SetCanceledOnTouchOutside(false);
            d.SetContentView(Resource.Layout.my_dialog);
            ImageView icon = d.FindViewById<ImageView>(Resource.Id.dialog_image);
            TextView tvTitle = d.FindViewById<TextView>(Resource.Id.dia_title);
            TextView tvText = d.FindViewById<TextView>(Resource.Id.dia_desc);
            Button btnCancel = d.FindViewById<Button>(Resource.Id.negative_button);
            Button btnOK = d.FindViewById<Button>(Resource.Id.positive_button);

            //dynamic data
            icon.SetImageResource(Resource.Drawable.notif_ok);
            tvTitle.Text = title;
            tvText.Text = text;

            btnOK.Click += (sender, e) =>
            {
                d.Dismiss();
            };
            btnCancel.Visibility = ViewStates.Invisible;
            d.Show();
        }

        /// <summary>
        /// Uses the fixed title "Notification" with the success icon; only OK closes it.
        /// </summary>
        public void DisplayMessage(string text)
        {
            var topActivity = MvvmCross.Mvx.Resolve<IMvxAndroidCurrentTopActivity>();
            Activity activity = topActivity.Activity;

            Dialog d = new Dialog(activity);
            d.RequestWindowFeature((int)WindowFeatures.NoTitle);
            d.SetCancelable(false);
            d.SetCanceledOnTouchOutside(false);
            d.SetContentView(Resource.Layout.my_dialog);
            ImageView icon = d.FindViewById<ImageView>(Resource.Id.dialog_image);
            TextView tvTitle = d.FindViewById<TextView>(Resource.Id.dia_title);
            TextView tvText = d.FindViewById<TextView>(Resource.Id.dia_desc);
            Button btnCancel = d.FindViewById<Button>(Resource.Id.negative_button);
            Button btnOK = d.FindViewById<Button>(Resource.Id.positive_button);

            //dynamic data
            icon.SetImageResource(Resource.Drawable.notif_ok);
            tvTitle.Text = "Notification";
            tvText.Text = text;

            btnOK.Click += (sender, e) =>
            {
                d.Dismiss();
            };
            btnCancel.Visibility = ViewStates.Invisible;
            d.Show();
        }

        /// <summary>
        /// OK runs the caller's action and does not call Dismiss, so the dialog stays up unless the
        /// action closes it or its activity goes away.
        /// </summary>
        public void DisplayMessageAndDoSomething(string title, string text, Action action)
        {
            var topActivity = MvvmCross.Mvx.Resolve<IMvxAndroidCurrentTopActivity>();
            Activity activity = topActivity.Activity;
            Dialog d = new Dialog(activity);
            d.RequestWindowFeature((int)WindowFeatures.NoTitle);
            d.SetCancelable(false);
            d.SetCanceledOnTouchOutside(false);
            d.SetContentView(Resource.Layout.my_dialog);
            ImageView icon = d.FindViewById<ImageView>(Resource.Id.dialog_image);
            TextView tvTitle = d.FindViewById<TextView>(Resource.Id.dia_title);
            TextView tvText = d.FindViewById<TextView>(Resource.Id.dia_desc);
            Button btnCancel = d.FindViewById<Button>(Resource.Id.negative_button);
            Button btnOK = d.FindViewById<Button>(Resource.Id.positive_button);

            //dynamic data
            icon.SetImageResource(Resource.Drawable.notif_ok);
            tvTitle.Text = title;
            tvText.Text = text;

            btnOK.Click += (sender, e) =>
            {
                action();
            };
            btnCancel.Visibility = ViewStates.Invisible;

            d.Show();
        }


        /// <summary>
        /// Behaves like DisplayMessageWithTitle except that it uses the top activity; with cancel
        /// hidden, the user can only acknowledge the message, not decline it.
        /// </summary>
        public void DisplayConfirmation(string title, string text)
        {
            var topActivity = MvvmCross.Mvx.Resolve<IMvxAndroidCurrentTopActivity>();
            Activity activity = topActivity.Activity;
            Dialog d = new Dialog(activity);
            d.RequestWindowFeature((int)WindowFeatures.NoTitle);
            d.SetCancelable(false);
            d.SetCanceledOnTouchOutside(false);
            d.SetContentView(Resource.Layout.my_dialog);
            ImageView icon = d.FindViewById<ImageView>(Resource.Id.dialog_image);
            TextView tvTitle = d.FindViewById<TextView>(Resource.Id.dia_title);
            TextView tvText = d.FindViewById<TextView>(Resource.Id.dia_desc);
            Button btnCancel = d.FindViewById<Button>(Resource.Id.negative_button);
            Button btnOK = d.FindViewById<Button>(Resource.Id.positive_button);

            //dynamic data
            icon.SetImageResource(Resource.Drawable.notif_ok);
            tvTitle.Text = title;
            tvText.Text = text;

            btnOK.Click += (sender, e) =>
            {
                d.Dismiss();
            };
            btnCancel.Visibility = ViewStates.Invisible;

            d.Show();
        }
    }
}

/*
 * Lets the user pick which of four email addresses (work, personal, user, secondary) receive
 * notifications, with a master switch that enables or disables the four per-address switches.
 * Switch handlers write "ON"/"OFF" into ListOfNotificationContact, but only for an address whose
 * label holds text. MvvmCross bindings push the emails and a comma-separated preference list in
 * from SettingsNotificationsViewModel. The first non-empty list sets the switches once. On save,
 * the "ON" keys with a non-empty email are joined into a comma-separated string and written to the
 * view model's PreferencetoSave. The button is also bound to SaveSettingsCommand.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platforms.Android.Core;
using Peldevia.myleave.SharedLib.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Peldevia.myleave.Droid.Activities
{
    [Activity(Label = "Settings Change Notifications", Icon = "@drawable/ic_launcher", LaunchMode = LaunchMode.SingleTop)]
    public class SettingsNotificationsActivity : BaseActivity<SettingsNotificationsViewModel>
    {
        AndroidX.AppCompat.Widget.SwitchCompat swtEnableNotitication;
        AndroidX.AppCompat.Widget.SwitchCompat swtWorkEmailSection;
        AndroidX.AppCompat.Widget.SwitchCompat swtUserEmailSection;
        AndroidX.AppCompat.Widget.SwitchCompat swtPersonalEmailSection;
        AndroidX.AppCompat.Widget.SwitchCompat swtSecondaryEmailSection;
        Button btnSaveNotification;
        TextView lblHelpSection;
        TextView lblEmailPersonalEmailSection;
        TextView lblEmailWorkEmailSection;
        TextView lblEmailSecondaryEmailSection;
        TextView lblEmailUserEmailSection;




        /// <summary>
        /// State shared by the switch handlers, LoadNotificationsPreferences and SavePreferenceKey:
        /// the fixed keys WORK, PERSONAL, USER and USER2, each mapped to "ON" or "OFF". Keys are
        /// only overwritten and never added or removed, so the ContainsKey checks below always
        /// succeed once OnCreate has run.
        /// </summary>
        public Dictionary<string, string> ListOfNotificationContact;

        string NotificationList;
        /// <summary>
        /// Bound to the view model's NotificationList. Only the first non-empty value while
        /// firstLoading is true loads the switches. Later values are stored but leave the switches
        /// alone, so user edits are not overwritten. SavePreferenceKey also assigns this property,
        /// so a non-empty save made before any list arrives also triggers the load.
        /// </summary>
        public string Notification
        {
            get => NotificationList;

            set
            {
                NotificationList = value;
                if (firstLoading)
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        firstLoading = false;
                        LoadNotificationsPreferences(value);
                    }
                }
            }
        }

        /// <summary>
        /// The email properties read and write the label text directly. The switch handlers, the
        /// loader and SavePreferenceKey treat empty text as "no address", which stops that switch
        /// from recording or saving "ON".
        /// </summary>
        public string PersonalEmail
        {
            get => lblEmailPersonalEmailSection.Text;
            set
            {

                lblEmailPersonalEmailSection.Text = value;
            }
        }

        public string UserEmail
        {
            get => lblEmailUserEmailSection.Text;
            set
            {
                lblEmailUserEmailSection.Text = value;
            }
        }


        public string WorkEmail
        {

            get => lblEmailWorkEmailSection.Text;
            set
            {
                lblEmailWorkEmailSection.Text = value;
            }
        }
        public string SecondaryEmail
        {
            get => lblEmailSecondaryEmailSection.Text;
            set
            {
                lblEmailSecondaryEmailSection.Text = value;
            }
        }

        string _PreferencetoSave;

        public string PreferencetoSave
        {
            get => _PreferencetoSave;
            set
            {
                _PreferencetoSave = value;
            }
        }
        /// <summary>
        /// Cleared once, by the Notification setter, when the first non-empty preference list is
        /// loaded.
        /// </summary>
        public bool firstLoading = true;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            setupToolBar();

            // Must be created before the handlers and bindings below. Applying the Notification
            // binding can call LoadNotificationsPreferences, which reads and writes this
            // dictionary.
            ListOfNotificationContact = new Dictionary<string, string>()
            {
                { "WORK", "OFF" },
                { "PERSONAL", "OFF" },
                { "USER", "OFF" },
                { "USER2", "OFF" },
            };


            lblHelpSection = FindViewById<TextView>(Resource.Id.lblHelpSection);
            swtEnableNotitication = FindViewById<AndroidX.AppCompat.Widget.SwitchCompat>(Resource.Id.swtEnableNotitication);
            swtWorkEmailSection = FindViewById<AndroidX.AppCompat.Widget.SwitchCompat>(Resource.Id.swtWorkEmailSection);
            swtUserEmailSection = FindViewById<AndroidX.AppCompat.Widget.SwitchCompat>(Resource.Id.swtUserEmailSection);
            swtPersonalEmailSection = FindViewById<AndroidX.AppCompat.Widget.SwitchCompat>(Resource.Id.swtPersonalEmailSection);
            swtSecondaryEmailSection = FindViewById<AndroidX.AppCompat.Widget.SwitchCompat>(Resource.Id.swtSecondaryEmailSection);
            btnSaveNotification = FindViewById<Button>(Resource.Id.btnSaveNotification);
            lblHelpSection.Text = "Toggle the main section to change your notification preferences";

            lblEmailPersonalEmailSection = FindViewById<TextView>(Resource.Id.lblEmailPersonalEmailSection);
            lblEmailWorkEmailSection = FindViewById<TextView>(Resource.Id.lblEmailWorkEmailSection);
            lblEmailSecondaryEmailSection = FindViewById<TextView>(Resource.Id.lblEmailSecondaryEmailSection);
            lblEmailUserEmailSection = FindViewById<TextView>(Resource.Id.lblEmailUserEmailSection);





            // Any change of the master switch resets all four entries to "OFF" and unchecks every
            // child switch. Turning it on only enables the children, so the user must re-pick each
            // address. Unchecking a child that was checked fires its own handler, which also
            // writes "OFF" when its email is present.
            swtEnableNotitication.CheckedChange += (sender, e) =>
            {
                var contactSwitch = (sender as AndroidX.AppCompat.Widget.SwitchCompat);

                string checkedon = contactSwitch.Checked ? "ON" : "OFF";

                if (ListOfNotificationContact.ContainsKey("WORK"))
                    ListOfNotificationContact["WORK"] = "OFF";
                if (ListOfNotificationContact.ContainsKey("PERSONAL"))
                    ListOfNotificationContact["PERSONAL"] = "OFF";
                if (ListOfNotificationContact.ContainsKey("USER"))
                    ListOfNotificationContact["USER"] = "OFF";
                if (ListOfNotificationContact.ContainsKey("USER2"))
                    ListOfNotificationContact["USER2"] = "OFF";


                if (checkedon == "OFF")
                {
                    swtWorkEmailSection.Enabled = false;
                    swtUserEmailSection.Enabled = false;
                    swtPersonalEmailSection.Enabled = false;
                    swtSecondaryEmailSection.Enabled = false;

                    swtWorkEmailSection.Checked = false;
                    swtUserEmailSection.Checked = false;
                    swtPersonalEmailSection.Checked = false;
                    swtSecondaryEmailSection.Checked = false;
                }
                else
                {
                    swtWorkEmailSection.Enabled = true;
                    swtUserEmailSection.Enabled = true;
                    swtPersonalEmailSection.Enabled = true;
                    swtSecondaryEmailSection.Enabled = true;

                    swtWorkEmailSection.Checked = false;
                    swtUserEmailSection.Checked = false;
                    swtPersonalEmailSection.Checked = false;
                    swtSecondaryEmailSection.Checked = false;
                }



            };
            // Each child handler records its state only when the matching email label has text.
            // With an empty address, the entry keeps its previous value.
            swtWorkEmailSection.CheckedChange += (sender, e) =>
            {
                var contactSwitch = (sender as AndroidX.AppCompat.Widget.SwitchCompat);

                string checkedon = contactSwitch.Checked ? "ON" : "OFF";

                if (!string.IsNullOrEmpty(WorkEmail))
                {
                    if (ListOfNotificationContact.ContainsKey("WORK"))
                        ListOfNotificationContact["WORK"] = checkedon;

                }



            };
            swtUserEmailSection.CheckedChange += (sender, e) =>
            {
                var contactSwitch = (sender as AndroidX.AppCompat.Widget.SwitchCompat);

                string checkedon = contactSwitch.Checked ? "ON" : "OFF";




                if (!string.IsNullOrEmpty(UserEmail))
                {
                    if (ListOfNotificationContact.ContainsKey("USER"))
                        ListOfNotificationContact["USER"] = checkedon;
                }
            };
            swtPersonalEmailSection.CheckedChange += (sender, e) =>
            {
                var contactSwitch = (sender as AndroidX.AppCompat.Widget.SwitchCompat);

                string checkedon = contactSwitch.Checked ? "ON" : "OFF";

                if (!string.IsNullOrEmpty(PersonalEmail))
                {
                    if (ListOfNotificationContact.ContainsKey("PERSONAL"))
                        ListOfNotificationContact["PERSONAL"] = checkedon;
                }
            };
            swtSecondaryEmailSection.CheckedChange += (sender, e) =>
            {
                var contactSwitch = (sender as AndroidX.AppCompat.Widget.SwitchCompat);
                string checkedon = contactSwitch.Checked ? "ON" : "OFF";


                if (!string.IsNullOrEmpty(SecondaryEmail))
                {
                    if (ListOfNotificationContact.ContainsKey("USER2"))
                        ListOfNotificationContact["USER2"] = checkedon;
                }
            };


            // Builds the comma-separated key string from the dictionary and hands it to the view
            // model. The same button is also bound to SaveSettingsCommand below.
            btnSaveNotification.Click += (c, e) =>
            {
                SavePreferenceKey();

                ViewModel.PreferencetoSave = PreferencetoSave;
            };

            // Binds the email labels, the preference list, the save string, the save command and
            // the loading indicator to the view model. The loader checks the email labels, so an
            // address still empty when the list first arrives leaves its switch off.
            var set = this.CreateBindingSet<SettingsNotificationsActivity, SettingsNotificationsViewModel>();
            set.Bind(this).For(t => t.PersonalEmail).To(vm => vm.PersonalEmail);
            set.Bind(this).For(t => t.UserEmail).To(vm => vm.UserEmail);
            set.Bind(this).For(t => t.WorkEmail).To(vm => vm.WorkEmail);
            set.Bind(this).For(t => t.SecondaryEmail).To(vm => vm.SecondaryEmail);
            set.Bind(this).For(t => t.Notification).To(vm => vm.NotificationList);
            set.Bind(this).For(t => t.PreferencetoSave).To(vm => vm.PreferencetoSave);
            set.Bind(btnSaveNotification).To(vm => vm.SaveSettingsCommand);
            set.Bind(this).For(t => t.Loading).To(vm => vm.Isloading);
            set.Bind(this).For(t => t.LoadingMessage).To(vm => vm.LoadingMessage);
            set.Apply();
        }

        protected override int LayoutResource => Resource.Layout.notification;


        /// <summary>
        /// Parses a comma-separated list such as "WORK,USER2" into switch states. Example:
        /// WorkEmail is set and SecondaryEmail is empty. Then WORK becomes "ON" with its switch
        /// checked, and USER2 stays "OFF" and unchecked. Tokens are not trimmed, so " USER" does
        /// not match. Unknown tokens are ignored.
        /// </summary>
        public void LoadNotificationsPreferences(string Preferences)
        {
            if (string.IsNullOrEmpty(Preferences))
                return;


            var PreferenceList = Preferences.Split(',');

            // Starts from all "OFF" so that keys missing from the list end up off.
            if (ListOfNotificationContact.ContainsKey("WORK"))
                ListOfNotificationContact["WORK"] = "OFF";
            if (ListOfNotificationContact.ContainsKey("PERSONAL"))
                ListOfNotificationContact["PERSONAL"] = "OFF";
            if (ListOfNotificationContact.ContainsKey("USER"))
                ListOfNotificationContact["USER"] = "OFF";
            if (ListOfNotificationContact.ContainsKey("USER2"))
                ListOfNotificationContact["USER2"] = "OFF";

            // Because the empty input returned above, Split yields at least one element here, so
            // the master switch is turned on. It must be set before the loop. If its state
            // changes, its handler unchecks every child and resets the dictionary, which would
            // wipe values the loop had already set.
            if (PreferenceList.Length != 0)
            {
                swtEnableNotitication.Checked = true;
            }

            foreach (var item in PreferenceList)
            {
                if (ListOfNotificationContact.ContainsKey(item))
                {
                    switch (item)
                    {
                        case "WORK":
                            if (!string.IsNullOrEmpty(WorkEmail))
                            {
                                ListOfNotificationContact["WORK"] = "ON";
                                swtWorkEmailSection.Checked = true;

                            }
                            else
                            {
                                ListOfNotificationContact["WORK"] = "OFF";
                                swtWorkEmailSection.Checked = false;
                            }
                            break;
                        case "PERSONAL":
                            if (!string.IsNullOrEmpty(PersonalEmail))
                            {
                                ListOfNotificationContact["PERSONAL"] = "ON";
                                swtPersonalEmailSection.Checked = true;
                            }
                            else
                            {
                                swtPersonalEmailSection.Checked = false;
                                ListOfNotificationContact["PERSONAL"] = "OFF";

                            }
                            break;
                        case "USER":
                            if (!string.IsNullOrEmpty(UserEmail))
                            {
                                ListOfNotificationContact["USER"] = "ON";
                                swtUserEmailSection.Checked = true;
                            }
                            else
                            {
                                swtUserEmailSection.Checked = false;
                                ListOfNotificationContact["USER"] = "OFF";
                            }
                            break;
                        case "USER2":
                            if (!string.IsNullOrEmpty(SecondaryEmail))
                            {
                                ListOfNotificationContact["USER2"] = "ON";
                                swtSecondaryEmailSection.Checked = true;
                            }


                            else
                            {
                                swtSecondaryEmailSection.Checked = false;
                                ListOfNotificationContact["USER2"] = "OFF";
                            }

                            break;
                        default:
                            break;

                    }
                }
            }
        }



        /// <summary>
        /// Joins the keys whose value is "ON" and whose email label is non-empty. Example: WORK
        /// "ON" with an address, PERSONAL "ON" without one, and USER2 "ON" with one give
        /// "WORK,USER2,", which is trimmed to "WORK,USER2". The result is stored in Notification
        /// and PreferencetoSave and also returned. The order follows the dictionary's enumeration.
        /// </summary>
        public string SavePreferenceKey()
        {
            string keys = "";

            // Guard only; the dictionary always holds its four keys after OnCreate.
            if (ListOfNotificationContact.Count() == 0)
                return "";

            foreach (var item in ListOfNotificationContact)
            {

                switch (item.Key)
                {
                    case "WORK":
                        if (!string.IsNullOrEmpty(WorkEmail))
                        {
                            if (item.Value == "ON")
                                keys += item.Key + ",";
                        }

                        break;
                    case "PERSONAL":
                        if (!string.IsNullOrEmpty(PersonalEmail))
                        {
                            if (item.Value == "ON")
                                keys += item.Key + ",";

                        }
                        break;
                    case "USER":
                        if (!string.IsNullOrEmpty(UserEmail))
                        {
                            if (item.Value == "ON")
                                keys += item.Key + ",";
                        }
                        break;
                    case "USER2":
                        if (!string.IsNullOrEmpty(SecondaryEmail))
                        {
                            if (item.Value == "ON")
                                keys += item.Key + ",";

                        }

                        break;
                    default:
                        break;

                }

            }

            // Drops the trailing comma. An empty result means no address is selected.
            if (keys.Length == 0)
                Notification = "";
            else
                Notification = keys.Substring(0, keys.Length - 1);


            PreferencetoSave = Notification;
            return Notification;
        }

        /// <summary>
        /// Installs the layout's toolbar as the action bar and shows a back chevron.
        /// OnOptionsItemSelected handles the chevron's Home id.
        /// </summary>
        private void setupToolBar()
        {
            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbarM);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_chevron_left_black_24dp);

        }
        /// <summary>
        /// The toolbar's Home (back) item closes this screen. Any other item goes to the base
        /// handling.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;
            if (id == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}

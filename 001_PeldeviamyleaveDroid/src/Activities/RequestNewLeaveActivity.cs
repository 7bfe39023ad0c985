/*
 * Runs the first step of a leave request form on Android. It looks up the form's views and uses
 * MvvmCross to bind text fields, buttons and several of its own public properties to
 * RequesNewLeaveViewModel. It then shows or hides form sections to match the chosen leave reason.
 * Picking an item in the main reason spinner writes that text into LeaveIsFor and goes through
 * LeavePolicySelection to one of four section methods; their disability and work injury switches
 * follow flags that AssignDRWCSectionVariables reads from dynamic settings. Lists from the view
 * model come in through the TmpData property setters, which rebuild each spinner with a
 * placeholder at index 0. When the view model sets TriggerReload to "true", a posted callback
 * rebuilds checkbox states, section visibility and spinner selections from the bound field texts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Views.InputMethods;
using Android.Support.V4.App;
using Android.Util;

using Peldevia.myleave.Droid.Fragments;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.ViewModels;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using AndroidX.AppCompat.App;
using AndroidX.CardView.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Peldevia.myleave.SharedLib;


namespace Peldevia.myleave.Droid.Activities
{

    /// <summary>
    /// SingleTop makes an intent for this activity reuse the existing instance when it is already
    /// at the top of the task, instead of stacking a new one.
    /// </summary>
    [Activity(
        LaunchMode = LaunchMode.SingleTop,
        Icon = "@drawable/ic_launcher"
    )]


    public class RequestNewLeaveActivity : BaseActivity<RequesNewLeaveViewModel>
    {

        Toolbar toolbar = null;
        protected override int LayoutResource => Resource.Layout.ActivityRequestNewLeave;

        Button Step1, Step2, Step3, NextBtn, CancelBtn;
        /// <summary>
        /// CheckDisability and WorkInjury are never typed into directly in this code. They hold
        /// marker texts written by the two checkboxes, and the bindings carry those texts to the
        /// view model.
        /// </summary>
        EditText ReferenceId, CheckDisability, HiddenText, ExpectedDelivery, LeaveForOTher, LeaveIsFor, LeaveReason, PregnancyPlan, RelationLeave, SelectedPolicy, WorkInjury;
        CardView DisabilityView, FrameLeaveForOTher, FrameLeaveIsFor, FrameOtherRelationship, LeaveReasonView, PregnancyExpectedView, PregnancyView, ReferenceView;
        TextView lblDisability, lblDisabilityHelp, LblInstructions;
        PeldeviaSpinner LeaveForOTherDrpdn, LeaveIsForDrpdn, RelationLeaveDrpdn;
        ProgressBar loader;
        CheckBox SwtchDisability, SwtchWorkInjury;
        /// <summary>
        /// Screen width and height in raw pixels, captured once in OnCreate from the display
        /// metrics.
        /// </summary>
        int RequestMainView_Width, RequestMainView_Height;

        /// <summary>
        /// Finds all views first, then wires handlers, then applies the bindings, and only then
        /// calls AssignDRWCSectionVariables. Because it runs after the bindings, isExtended holds
        /// any value the ExtendedModel binding has pushed by then; otherwise it keeps its default
        /// of true.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.ActivityRequestNewLeave);

            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);

            Step1 = FindViewById<Button>(Resource.Id.btnStep1);
            Step2 = FindViewById<Button>(Resource.Id.btnStep2);
            Step3 = FindViewById<Button>(Resource.Id.btnStep3);

            // Step one is marked completed just before the colouring, so Step1 always gets the
            // first colour. Step2 and Step3 follow their stored flags.
            Settings.IsStepOneCompleted = true;
            Step1.SetBackgroundColor(Color.ParseColor(Settings.IsStepOneCompleted ? "#2285c8" : "#727272"));
            Step2.SetBackgroundColor(Color.ParseColor(Settings.IsStepTwoCompleted ? "#2285c8" : "#727272"));
            Step3.SetBackgroundColor(Color.ParseColor(Settings.IsStepThreeCompleted ? "#2285c8" : "#727272"));

            HiddenText = FindViewById<EditText>(Resource.Id.HiddenText);

            CancelBtn = FindViewById<Button>(Resource.Id.CancelBtn);

            CheckDisability = FindViewById<EditText>(Resource.Id.CheckDisability);
            DisabilityView = FindViewById<CardView>(Resource.Id.DisabilityView);
            ExpectedDelivery = FindViewById<EditText>(Resource.Id.ExpectedDelivery);
            FrameLeaveForOTher = FindViewById<CardView>(Resource.Id.FrameLeaveForOTher);
            FrameOtherRelationship = FindViewById<CardView>(Resource.Id.FrameOtherRelationship);
            lblDisability = FindViewById<TextView>(Resource.Id.lblDisability);

            LeaveForOTherDrpdn = FindViewById<PeldeviaSpinner>(Resource.Id.LeaveForOTherDrpdn);
            LeaveForOTher = FindViewById<EditText>(Resource.Id.LeaveForOTher);
            LeaveReason = FindViewById<EditText>(Resource.Id.LeaveReason);
            LeaveReasonView = FindViewById<CardView>(Resource.Id.LeaveReasonView);

            loader = FindViewById<ProgressBar>(Resource.Id.loader);

            PregnancyExpectedView = FindViewById<CardView>(Resource.Id.PregnancyExpectedView);
            PregnancyPlan = FindViewById<EditText>(Resource.Id.PregnancyPlan);
            PregnancyView = FindViewById<CardView>(Resource.Id.PregnancyView);

            ReferenceId = FindViewById<EditText>(Resource.Id.ReferenceId);
            ReferenceView = FindViewById<CardView>(Resource.Id.ReferenceView);

            RelationLeaveDrpdn = FindViewById<PeldeviaSpinner>(Resource.Id.RelationLeaveDrpdn);
            RelationLeave = FindViewById<EditText>(Resource.Id.RelationLeave);
            SelectedPolicy = FindViewById<EditText>(Resource.Id.GeneralDisabilityPolicyDisabilityPolicyPeriodName);
            SwtchDisability = FindViewById<CheckBox>(Resource.Id.SwtchDisability);
            SwtchWorkInjury = FindViewById<CheckBox>(Resource.Id.SwtchWorkInjury);
            WorkInjury = FindViewById<EditText>(Resource.Id.WorkInjury);

            // Turns the checkbox state into marker text: checked writes "DISABILITY" and unchecked
            // writes an empty string. When a section method unchecks a checked box, this handler
            // therefore also clears the bound view model value.
            SwtchDisability.CheckedChange += (sender, e) =>
            {
                var checkBox = (CheckBox)sender;
                CheckDisability.Text = checkBox.Checked ? "DISABILITY" : "";
            };

            // Same mirroring for work injury: checked writes "WORKINJURY" and unchecked writes an
            // empty string.
            SwtchWorkInjury.CheckedChange += (sender, e) =>
            {
                var checkBox = (CheckBox)sender;
                WorkInjury.Text = checkBox.Checked ? "WORKINJURY" : "";
            };

            // HiddenText is removed from the layout but kept focusable.
            HiddenText.Visibility = ViewStates.Gone;
            HiddenText.Focusable = true;
            HiddenText.FocusableInTouchMode = true;
            HiddenText.PerformClick();



            DisplayMetrics metrics = this.Resources.DisplayMetrics;
            RequestMainView_Width = metrics.WidthPixels;
            RequestMainView_Height = metrics.HeightPixels;

            LblInstructions = FindViewById<TextView>(Resource.Id.LblInstructions);

            ReferenceId.Hint = "Leave Reference ID";

            FrameLeaveIsFor = FindViewById<CardView>(Resource.Id.FrameLeaveIsFor);
            FrameLeaveIsFor.Visibility = ViewStates.Visible;

            LeaveIsFor = FindViewById<EditText>(Resource.Id.LeaveIsFor);
            LeaveIsForDrpdn = FindViewById<PeldeviaSpinner>(Resource.Id.LeaveIsForDrpdn);
            LeaveIsForDrpdn.Focusable = true;
            LeaveIsForDrpdn.FocusableInTouchMode = true;


            LeaveReasonView.Visibility = ViewStates.Visible;
            LeaveReasonView = FindViewById<CardView>(Resource.Id.LeaveReasonView);

            ExpectedDelivery.Visibility = ViewStates.Visible;
            PregnancyPlan.Visibility = ViewStates.Visible;

            PregnancyPlan.Focusable = true;
            PregnancyPlan.FocusableInTouchMode = true;

            // Typing is blocked for the delivery date, so the picker is the only way the date gets
            // entered.
            disableSoftKeyboardForInput(ExpectedDelivery);
            ExpectedDelivery.FocusChange += (object sender, View.FocusChangeEventArgs e) =>
            {

                // FocusChange fires on both gaining and losing focus, and the IsFocused check
                // opens the picker only when focus is gained.
                if (ExpectedDelivery.IsFocused)
                {
                    DatePickerFragment frag = DatePickerFragment.NewInstance(delegate (DateTime time)
                    {
                        // ToShortDateString formats the date for the current culture. This text is
                        // what the binding passes on to vm.EDCDate.
                        ExpectedDelivery.Text = time.ToShortDateString();
                    });

                    // The next date change dismisses this picker, and the handler removes itself.
                    EventHandler<Android.Text.TextChangedEventArgs> dismiss = null;
                    dismiss = (se, ev) =>
                    {
                        ExpectedDelivery.TextChanged -= dismiss;
                        frag.Dismiss();
                    };
                    ExpectedDelivery.TextChanged += dismiss;

                    frag.Show(FragmentManager, DatePickerFragment.TAG);
                    // Focus moves off the field so that the next tap on ExpectedDelivery gains
                    // focus again and reopens the picker.
                    LblInstructions.RequestFocus();
                }

            };




            // Position 0 is the placeholder that SetLeaveIsForDrpdn adds, so each position is
            // shifted down by one into the data array. For example, position 2 reads
            // LeaveIsForDrpdnTmpData[1]. Selecting the placeholder leaves the text and the
            // sections unchanged.
            LeaveIsForDrpdn.ItemSelected += (sender, e) =>
            {
                if ((e.Position - 1) > -1)
                {
                    var result = LeaveIsForDrpdnTmpData[(e.Position - 1)];
                    LeaveIsFor.Text = result;
                    LeavePolicySelection(result);
                }
            };

            // Uses the same one-position shift past the placeholder. The relationship text is only
            // stored; no sections change.
            RelationLeaveDrpdn.ItemSelected += (sender, e) =>
            {
                if ((e.Position - 1) > -1)
                {
                    var result = RelationLeaveDrpdnTmpData[(e.Position - 1)];
                    RelationLeave.Text = result;
                }
            };

            // Uses the same one-position shift, reading the array that SetLeaveForOTherDrpdn put
            // behind this spinner.
            LeaveForOTherDrpdn.ItemSelected += (sender, e) =>
            {
                if ((e.Position - 1) > -1)
                {
                    var result = LeaveIsForOtherDrpdnTmpData[(e.Position - 1)];
                    LeaveForOTher.Text = result;
                }
            };

            PregnancyPlan.Hint = "Enter Your Pregnancy Plan";

            NextBtn = FindViewById<Button>(Resource.Id.NextBtn);
            NextBtn.Text = "NEXT";

            CancelBtn = FindViewById<Button>(Resource.Id.CancelBtn);
            CancelBtn.Text = "CANCEL";

            // Each view binding uses the MvvmCross default target for its view type: EditText text
            // is bound both ways to a view model property, and each Button click runs a command.
            var set = this.CreateBinding(LeaveIsFor);
            set.To<RequesNewLeaveViewModel>(vm => vm.LeaveIsFor);
            set.Apply();

            var set0 = this.CreateBinding(ReferenceId);
            set0.To<RequesNewLeaveViewModel>(vm => vm.ReferenceId);
            set0.Apply();

            var set1 = this.CreateBinding(CancelBtn);
            set1.To<RequesNewLeaveViewModel>(vm => vm.CancelCommand);
            set1.Apply();

            var set2 = this.CreateBinding(NextBtn);
            set2.To<RequesNewLeaveViewModel>(vm => vm.NextCommand);
            set2.Apply();

            var set3 = this.CreateBinding(CheckDisability);
            set3.To<RequesNewLeaveViewModel>(vm => vm.CheckDisability);
            set3.Apply();

            var set4 = this.CreateBinding(WorkInjury);
            set4.To<RequesNewLeaveViewModel>(vm => vm.ChkWorkInjury);
            set4.Apply();

            var set5 = this.CreateBinding(LeaveReason);
            set5.To<RequesNewLeaveViewModel>(vm => vm.ReasonDesc);
            set5.Apply();

            var set6 = this.CreateBinding(ExpectedDelivery);
            set6.To<RequesNewLeaveViewModel>(vm => vm.EDCDate);
            set6.Apply();

            var set7 = this.CreateBinding(PregnancyPlan);
            set7.To<RequesNewLeaveViewModel>(vm => vm.g_WIR_EE_Comment);
            set7.Apply();

            var set8 = this.CreateBinding(LeaveForOTher);
            set8.To<RequesNewLeaveViewModel>(vm => vm.LeaveForOTher);
            set8.Apply();

            var set9 = this.CreateBinding(RelationLeave);
            set9.To<RequesNewLeaveViewModel>(vm => vm.RelationLeave);
            set9.Apply();

            var set10 = this.CreateBinding(Step2);
            set10.To<RequesNewLeaveViewModel>(vm => vm.GoToStep2);
            set10.Apply();

            var set11 = this.CreateBinding(Step3);
            set11.To<RequesNewLeaveViewModel>(vm => vm.GoToStep3);
            set11.Apply();

            // The bindings that target the activity itself push view model values into the public
            // properties at the end of the class, and those setters do the UI work.
            var set12 = this.CreateBinding(this);
            set12.For(b => b.IsVisible).To((RequesNewLeaveViewModel vm) => vm.Isloading);
            set12.Apply();

            var set13 = this.CreateBinding(this);
            // The names cross over here: the main reason spinner gets ListOfReasonRelation, while
            // the "other" spinner below gets ListOfLeaveReason.
            set13.For(b => b.LeaveIsForDrpdnTmpData).To((RequesNewLeaveViewModel vm) => vm.ListOfReasonRelation);
            set13.Apply();

            var set14 = this.CreateBinding(this);
            set14.For(b => b.LeaveIsForOtherDrpdnTmpData).To((RequesNewLeaveViewModel vm) => vm.ListOfLeaveReason);
            set14.Apply();

            var set15 = this.CreateBinding(this);
            set15.For(b => b.RelationLeaveDrpdnTmpData).To((RequesNewLeaveViewModel vm) => vm.ListOfLeaveRelation);
            set15.Apply();

            var set16 = this.CreateBinding(this);
            set16.For(b => b.TriggerReload).To((RequesNewLeaveViewModel vm) => vm.TriggerReload);
            set16.Apply();

            var set17 = this.CreateBinding(this);
            set17.For(b => b.ExtendedModel).To((RequesNewLeaveViewModel vm) => vm.IsExtendedMode);
            set17.Apply();

            // Sets DMWCSectionEnabled, DMEnabled and WCEnabled. The pregnancy and medical section
            // methods read these flags, so they must be set before the user picks a reason.
            AssignDRWCSectionVariables();
            // Title and instructions come from the extend settings or the add-new settings,
            // depending on the same isExtended value used for the flags.
            if (isExtended)
            {
                Title = Settings.dynamicSettings.EXTEND_1_LABEL;
                LblInstructions.Text = Settings.dynamicSettings.EXTEND_1_DESC;
            }
            else
            {
                Title = Settings.dynamicSettings.ADDNEW_1_LABEL;

                LblInstructions.Text = Settings.dynamicSettings.ADDNEW_1_DESC;
            }

            LblInstructions.Focusable = true;
            LblInstructions.FocusableInTouchMode = true;
            LblInstructions.PerformClick();
        }

        /// <summary>
        /// Hides the soft keyboard using the window token of the focused view, and does nothing
        /// when no view has focus.
        /// </summary>
        private void HideKeyboard()
        {

            InputMethodManager imm = (InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService);
            View focusedView = Window.CurrentFocus;
            if (focusedView != null)
            {
                imm.HideSoftInputFromWindow(focusedView.WindowToken, HideSoftInputFlags.None);
            }
        }

        /// <summary>
        /// Matches the trimmed text exactly and case-sensitively against three known reasons; any
        /// other text resets the sections. A null or empty value returns early and leaves the
        /// sections as they are, whereas TriggerSelection sends empty text to the reset.
        /// </summary>
        void LeavePolicySelection(string itemSelected)
        {
            if (string.IsNullOrEmpty(itemSelected))
                return;

            switch (itemSelected.Trim())
            {
                case "Other":
                    SelectedOptionOther();
                    break;
                case "Your own medical condition (not pregnancy)":
                    SelectedOptionMedicalNotPregnancy();
                    break;
                case "Your Pregnancy":
                    SelectedYourPregrenancy();
                    break;
                default:
                    SelectOptionReset();
                    break;
            }
        }


        /// <summary>
        /// isExtended starts as true and is overwritten by the ExtendedModel setter. The three
        /// section flags start as false.
        /// </summary>
        private bool isExtended = true;
        private bool DMWCSectionEnabled = false;
        private bool DMEnabled = false;
        private bool WCEnabled = false;
        /// <summary>
        /// Maps the related-to setting ("DM", "WC" or "BOTH") onto the three flags, and any other
        /// non-null value clears all three. A null setting leaves the flags as they were, which is
        /// false on the first call. For example, "WC" shows the section and the work injury switch
        /// under the medical reason, but hides the disability switch.
        /// </summary>
        void AssignDRWCSectionVariables()
        {
            if (isExtended)
            {
                if (Settings.dynamicSettings.EXTEND_1_RELATEDTO_ENABLED != null)
                {
                    switch (Settings.dynamicSettings.EXTEND_1_RELATEDTO_ENABLED)
                    {
                        case "DM":
                            DMWCSectionEnabled = true;
                            DMEnabled = true;
                            WCEnabled = false;
                            break;
                        case "WC":
                            DMWCSectionEnabled = true;
                            DMEnabled = false;
                            WCEnabled = true;
                            break;
                        case "BOTH":
                            DMWCSectionEnabled = true;
                            DMEnabled = true;
                            WCEnabled = true;
                            break;
                        default:
                            DMWCSectionEnabled = false;
                            DMEnabled = false;
                            WCEnabled = false;
                            break;
                    }
                }
            }
            else
            {
                if (Settings.dynamicSettings.ADDNEW_1_RELATEDTO_ENABLED != null)
                {
                    switch (Settings.dynamicSettings.ADDNEW_1_RELATEDTO_ENABLED)
                    {
                        case "DM":
                            DMWCSectionEnabled = true;
                            DMEnabled = true;
                            WCEnabled = false;
                            break;
                        case "WC":
                            DMWCSectionEnabled = true;
                            DMEnabled = false;
                            WCEnabled = true;
                            break;
                        case "BOTH":
                            DMWCSectionEnabled = true;
                            DMEnabled = true;
                            WCEnabled = true;
                            break;
                        default:
                            DMWCSectionEnabled = false;
                            DMEnabled = false;
                            WCEnabled = false;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Hides every optional section except the reason card and unchecks both switches. Through
        /// their CheckedChange handlers, unchecking a switch also empties its marker text.
        /// </summary>
        private void SelectOptionReset()
        {
            RelationLeave.Visibility = ViewStates.Gone;
            DisabilityView.Visibility = ViewStates.Gone;

            FrameLeaveForOTher.Visibility = ViewStates.Gone;
            FrameOtherRelationship.Visibility = ViewStates.Gone;

            PregnancyExpectedView.Visibility = ViewStates.Gone;
            PregnancyView.Visibility = ViewStates.Gone;

            DisabilityView.Visibility = ViewStates.Gone;
            SwtchDisability.Visibility = ViewStates.Gone;
            SwtchWorkInjury.Visibility = ViewStates.Gone;

            SwtchDisability.Checked = false;
            SwtchWorkInjury.Checked = false;

            LeaveReasonView.Visibility = ViewStates.Visible;

            LblInstructions.PerformClick();
        }

        /// <summary>
        /// Shows the expected-delivery and pregnancy plan cards. The work injury switch is always
        /// hidden and unchecked, while the disability switch appears only when DMEnabled is set and
        /// keeps its checked state.
        /// </summary>
        private void SelectedYourPregrenancy()
        {

            RelationLeave.Visibility = ViewStates.Gone;
            FrameLeaveForOTher.Visibility = ViewStates.Gone;
            FrameOtherRelationship.Visibility = ViewStates.Gone;
            DisabilityView.Visibility = DMWCSectionEnabled ? ViewStates.Visible : ViewStates.Gone;
            SwtchDisability.Visibility = DMEnabled ? ViewStates.Visible : ViewStates.Gone;
            SwtchWorkInjury.Visibility = ViewStates.Gone;
            SwtchWorkInjury.Checked = false;

            PregnancyExpectedView.Visibility = ViewStates.Visible;
            PregnancyView.Visibility = ViewStates.Visible;

            LeaveReasonView.Visibility = ViewStates.Visible;


            LblInstructions.PerformClick();

        }

        /// <summary>
        /// Shows both "other" frames and hides the disability section, unchecking both switches so
        /// their marker texts are cleared.
        /// </summary>
        private void SelectedOptionOther()
        {
            FrameLeaveForOTher.Visibility = ViewStates.Visible;
            FrameOtherRelationship.Visibility = ViewStates.Visible;

            DisabilityView.Visibility = ViewStates.Gone;
            SwtchDisability.Visibility = ViewStates.Gone;
            SwtchWorkInjury.Visibility = ViewStates.Gone;

            SwtchDisability.Checked = false;
            SwtchWorkInjury.Checked = false;

            PregnancyExpectedView.Visibility = ViewStates.Gone;
            PregnancyView.Visibility = ViewStates.Gone;

            LeaveReasonView.Visibility = ViewStates.Visible;

            LblInstructions.PerformClick();
        }

        /// <summary>
        /// Shows each switch only when its own flag is set. Neither switch is unchecked here, so
        /// earlier checks carry over.
        /// </summary>
        private void SelectedOptionMedicalNotPregnancy()
        {

            RelationLeave.Visibility = ViewStates.Gone;
            FrameLeaveForOTher.Visibility = ViewStates.Gone;
            FrameOtherRelationship.Visibility = ViewStates.Gone;
            PregnancyExpectedView.Visibility = ViewStates.Gone;
            PregnancyView.Visibility = ViewStates.Gone;

            DisabilityView.Visibility = DMWCSectionEnabled ? ViewStates.Visible : ViewStates.Gone;
            SwtchDisability.Visibility = DMEnabled ? ViewStates.Visible : ViewStates.Gone;
            SwtchWorkInjury.Visibility = WCEnabled ? ViewStates.Visible : ViewStates.Gone;

            LeaveReasonView.Visibility = ViewStates.Visible;


            LblInstructions.PerformClick();
        }


        /// <summary>
        /// Rebuilds the spinner items as the placeholder followed by every entry in order; for
        /// example, ["A","B"] becomes ["Select Leave Reason","A","B"]. An empty array leaves the
        /// previous items in place.
        /// </summary>
        public void SetLeaveIsForDrpdn()
        {
            if (LeaveIsForDrpdnTmpData.Length != 0)
            {
                List<string> items = new List<string>
                {
                    "Select Leave Reason"
                };
                for (int x = 0; x < LeaveIsForDrpdnTmpData.Length; x++)
                    items.Add(LeaveIsForDrpdnTmpData[x]);

                LeaveIsForDrpdn.ItemsSource = items;
            }

        }

        /// <summary>
        /// Builds the items the same way, with the placeholder that the one-position shift in the
        /// relationship handler expects.
        /// </summary>
        public void SetRelationLeaveDrpdn()
        {
            if (RelationLeaveDrpdnTmpData.Length != 0)
            {
                List<string> items = new List<string>
                {
                    "Select Other Leave Relationship"
                };
                for (int x = 0; x < RelationLeaveDrpdnTmpData.Length; x++)
                    items.Add(RelationLeaveDrpdnTmpData[x]);

                RelationLeaveDrpdn.ItemsSource = items;
            }

        }

        /// <summary>
        /// Builds the items the same way for the "other" reason spinner.
        /// </summary>
        public void SetLeaveForOTherDrpdn()
        {
            if (LeaveIsForOtherDrpdnTmpData.Length != 0)
            {
                List<string> items = new List<string>
                {
                    "Select a Reason for Your Leave"
                };
                for (int x = 0; x < LeaveIsForOtherDrpdnTmpData.Length; x++)
                    items.Add(LeaveIsForOtherDrpdnTmpData[x]);

                LeaveForOTherDrpdn.ItemsSource = items;
            }

        }




        /// <summary>
        /// Sends the whole task to the background instead of finishing the activity, so the form
        /// and its state stay in memory.
        /// </summary>
        public override void OnBackPressed()
        {
            MoveTaskToBack(true);
        }

        /// <summary>
        /// Looks the cards up again and shows the reference card and the reason card. The
        /// ExtendedModel setter calls this when the value is "true".
        /// </summary>
        public void SetLeaveReference()
        {
            ReferenceView = FindViewById<CardView>(Resource.Id.ReferenceView);
            ReferenceView.Visibility = ViewStates.Visible;

            FrameLeaveIsFor = FindViewById<CardView>(Resource.Id.FrameLeaveIsFor);
            FrameLeaveIsFor.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Shows only the reason card, leaving the reference card's visibility unchanged.
        /// </summary>
        public void SetLeaveNoReference()
        {
            FrameLeaveIsFor = FindViewById<CardView>(Resource.Id.FrameLeaveIsFor);
            FrameLeaveIsFor.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Uses the same mapping as LeavePolicySelection, but reads the current LeaveIsFor text, so
        /// empty text leads to the reset.
        /// </summary>
        public void TriggerSelection()
        {
            switch (LeaveIsFor.Text.Trim())
            {
                case "Other":
                    SelectedOptionOther();
                    break;
                case "Your own medical condition (not pregnancy)":
                    SelectedOptionMedicalNotPregnancy();
                    break;
                case "Your Pregnancy":
                    SelectedYourPregrenancy();
                    break;
                default:
                    SelectOptionReset();
                    break;
            }
        }

        /// <summary>
        /// Runs only when data exists and TriggerReload is exactly "true". FindIndex compares
        /// against the trimmed field text, ignoring case, and the +1 skips the placeholder. For
        /// example, with data ["Other","Your Pregnancy"] and text "your pregnancy" the index is 1
        /// and the selection is 2. A text that is not found gives -1, which selects the placeholder
        /// at 0.
        /// </summary>
        public void LeaveIsForDrpdnTmpDataReload()
        {
            if (LeaveIsForDrpdnTmpData.Length != 0 && TriggerReload == "true")
            {
                var index = LeaveIsForDrpdnTmpData.ToList().FindIndex(x => x.Equals(LeaveIsFor.Text.Trim(), StringComparison.OrdinalIgnoreCase));
                LeaveIsForDrpdn.SetSelection(index + 1);
            }
        }

        /// <summary>
        /// Same restore for the relationship spinner, matching against the RelationLeave text.
        /// </summary>
        public void RelationLeaveDrpdnTmpDataReload()
        {
            if (RelationLeaveDrpdnTmpData.Length != 0 && TriggerReload == "true")
            {
                var index = RelationLeaveDrpdnTmpData.ToList().FindIndex(x => x.Equals(RelationLeave.Text.Trim(), StringComparison.OrdinalIgnoreCase));
                RelationLeaveDrpdn.SetSelection(index + 1);
            }
        }

        /// <summary>
        /// Same restore for the "other" reason spinner, matching against the LeaveForOTher text.
        /// </summary>
        public void LeaveIsForOtherDrpdnTmpDataReload()
        {
            if (LeaveIsForOtherDrpdnTmpData.Length != 0 && TriggerReload == "true")
            {
                var index = LeaveIsForOtherDrpdnTmpData.ToList().FindIndex(x => x.Equals(LeaveForOTher.Text.Trim(), StringComparison.OrdinalIgnoreCase));
                LeaveForOTherDrpdn.SetSelection(index + 1);
            }
        }








        //SET getter and setters

        public string ExtendedModel
        { get => "false"; set { if (value == "true") { isExtended = true; SetLeaveReference(); } else { isExtended = false; ReferenceView.Visibility = ViewStates.Gone; } } }

        /// <summary>
        /// Bound to vm.Isloading. The getter is true only when the loader is neither Gone nor
        /// Invisible, and the setter shows the loader or removes it from the layout.
        /// </summary>
        public bool IsVisible
        {
            get { return loader.Visibility != ViewStates.Gone && loader.Visibility != ViewStates.Invisible; }
            set
            {
                if (!value)
                {
                    loader.Visibility = ViewStates.Gone;
                }
                else
                    loader.Visibility = ViewStates.Visible;
            }
        }

        private string[] leaveIsForDrpdnTmpData;

        /// <summary>
        /// The setter stores the array first, because both calls read it. It then rebuilds the
        /// spinner items and then tries to restore the saved selection.
        /// </summary>
        public string[] LeaveIsForDrpdnTmpData
        {
            get => leaveIsForDrpdnTmpData;
            set
            {
                leaveIsForDrpdnTmpData = value;
                SetLeaveIsForDrpdn();
                LeaveIsForDrpdnTmpDataReload();
            }
        }

        private string[] leaveIsForOtherDrpdnTmpData;

        /// <summary>
        /// Fed from vm.ListOfLeaveReason; uses the same store, rebuild and restore order.
        /// </summary>
        public string[] LeaveIsForOtherDrpdnTmpData
        {
            get => leaveIsForOtherDrpdnTmpData;
            set
            {
                leaveIsForOtherDrpdnTmpData = value;
                SetLeaveForOTherDrpdn();
                LeaveIsForOtherDrpdnTmpDataReload();
            }
        }

        private string[] relationLeaveDrpdnTmpData;

        /// <summary>
        /// Fed from vm.ListOfLeaveRelation; uses the same store, rebuild and restore order.
        /// </summary>
        public string[] RelationLeaveDrpdnTmpData
        {
            get => relationLeaveDrpdnTmpData;
            set
            {
                relationLeaveDrpdnTmpData = value;
                SetRelationLeaveDrpdn();
                RelationLeaveDrpdnTmpDataReload();
            }
        }

        private string triggerReload;

        /// <summary>
        /// Any value is stored, but the restore is scheduled only for exactly "true". The stored
        /// value also gates the three Reload methods when new lists arrive later.
        /// </summary>
        public string TriggerReload
        {
            get => triggerReload;
            set
            {
                triggerReload = value;
                // Posted behind the restored field texts that may still be queued for this thread,
                // and it also restores the lists that arrived before the flag.
                if (triggerReload == "true") new Handler().PostDelayed(() =>
                {

                    // The checkbox states come from the marker texts. Setting Checked can fire
                    // CheckedChange, which writes back the same marker text.
                    SwtchDisability.Checked = CheckDisability.Text == "DISABILITY";
                    SwtchWorkInjury.Checked = WorkInjury.Text == "WORKINJURY";
                    // Reapplies section visibility from the restored LeaveIsFor text. It runs
                    // before the spinner restores, so the sections match even if no spinner entry
                    // matches.
                    TriggerSelection();
                    LeaveIsForDrpdnTmpDataReload(); RelationLeaveDrpdnTmpDataReload(); LeaveIsForOtherDrpdnTmpDataReload();
                }, 0);
            }
        }



    }
}

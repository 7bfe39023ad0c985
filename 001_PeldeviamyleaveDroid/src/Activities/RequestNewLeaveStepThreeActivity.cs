/*
 * Third step of the leave request flow, for a new or an extended request. It is an MvvmCross
 * activity that shows the request's work schedule, leave dates and pregnancy details, and lets the
 * user edit a change of address and choose who receives confirmation emails. OnCreate finds every
 * view and then binds both controls and public properties of the activity to the view model, so
 * the property setters are where incoming values become section visibility. Which sections appear
 * depends on the extended flag from the view model combined with per-mode switches in
 * Settings.dynamicSettings, so the address and schedule checks run once in OnCreate and again
 * whenever that flag arrives. The step, next and cancel buttons forward to view model commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Support.V7.RecyclerView;
using Peldevia.myleave.SharedLib.ViewModels;
using MvvmCross.Binding.BindingContext;
using Android.Graphics;
using Peldevia.myleave.SharedLib;
using AndroidX.CardView.Widget;
using AndroidX.AppCompat.Widget;
using Peldevia.myleave.SharedLib.Models;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace Peldevia.myleave.Droid.Activities
{
    /// <summary>
    /// The generic argument fixes the view model type that every binding in OnCreate targets, and
    /// LayoutResource names the same layout that OnCreate inflates.
    /// </summary>
    [Activity(Icon = "@drawable/ic_launcher")]
    public class RequestNewLeaveStepThreeActivity : BaseActivity<RequestNewViewLeaveStepThreeViewModel>
    {
        #region Local Variables

        #region Controls

        private Toolbar toolbar;
        private Button Step1;
        private Button Step2;
        private Button Step3;
        private ProgressBar loader_new_req_page3;
        /// <summary>
        /// Section cards whose visibility comes from Settings.dynamicSettings, chosen by whether
        /// the request is in extended mode.
        /// </summary>
        private CardView WorkInformationSection, LeaveInformationSection, SwtchAddressChangeSection;
        private LinearLayout LeaveRelatedToSection;
        /// <summary>
        /// Result boxes that DisplayLeaveDates and IsPregnant show or collapse, based on the bound
        /// flags.
        /// </summary>
        private CardView PregnancyViewBox;
        private CardView IntermitViewBox;
        private CardView ContinuousViewBox;
        private CardView DisabilityView;

        private TextView lblWorkSchedule;
        private TextView LblInstructions_req_new_leave_page3;
        private CheckBox SwtchAddressChange;
        private LinearLayout ChangeOfAddress_Container;
        private CardView Address1_View;
        private CardView Address2_View;
        private CardView City_View;
        private CardView State_View;
        private CardView Zip_View;
        private CardView PersonalNo_View;
        private CardView SendConfirmation_Container;
        private Button NextBtn_req_4;
        private Button CancelBtn_req_4;
        private TextView ContinuousDateView;
        private TextView lbl_EDD;
        private TextView lbl_pregnancyPlan;
        /// <summary>
        /// Bound to the view model's IsContinuous and IsPregnant. DisplayLeaveDates and IsPregnant
        /// read their Text and compare it with the exact, case-sensitive string "true".
        /// </summary>
        private EditText txtIsContinuous;
        private EditText txtIsPregnant;
        /// <summary>
        /// State is read only to preselect the matching entry in ddlState, the spinner bound to
        /// EmployeeState.
        /// </summary>
        private EditText Address1, Address2, State;
        private PeldeviaSpinner ddlState;
        private EditText City;
        private EditText Zip;
        private EditText PersonalN;
        private MvxRecyclerView IntermitTableView;
        private TextView NoIntermittmentDays;
        /// <summary>
        /// Each checkbox is bound to its own view model flag, and each row holding one can be
        /// collapsed through the Is...Hidden properties.
        /// </summary>
        private CheckBox ChkSupervisorEmail, ChkHREmail, ChkOtherContactEmail;
        private TextView txtSupervisorEmail, txtHREmail, txtOtherContactEmail, txtOtherEmail;
        private LinearLayout RowSupervisorEmail, RowHREmail, RowOtherContactEmail;
        #endregion

        #region Variables
        /// <summary>
        /// These record the decisions of DisplayWorkSchedule and AssignAddressChange. Each call
        /// resets its flag to false before applying the current mode.
        /// </summary>
        private bool bWorkScheduleEnabled = false;
        private bool bChangeAddressEnabled = false;
        // Bound to the view model's flag, which arrives from the client configuration after the
        // screen is built.
        public bool IsRequestConfirmationEmailHidden
        {
            get { return SendConfirmation_Container.Visibility == ViewStates.Gone; }
            set { SendConfirmation_Container.Visibility = value ? ViewStates.Gone : ViewStates.Visible; }
        }
        /// <summary>
        /// Set by DisplayLeaveDates from txtIsContinuous. It stays true until that method takes the
        /// non-continuous branch.
        /// </summary>
        private bool IsContinuous = true;
        /// <summary>
        /// Set only by the ExtendedModel setter, and false until the binding delivers exactly
        /// "true".
        /// </summary>
        private bool isExtended = false;
        /// <summary>
        /// Filled by AssignDRWCSectionVariables from the RELATEDTO setting. Of the three, only
        /// DMWCSectionEnabled changes what is shown.
        /// </summary>
        private bool DMWCSectionEnabled = false;
        private bool DMEnabled = false;
        private bool WCEnabled = false;
        /// <summary>
        /// Screen size in physical pixels, read from the display metrics in OnCreate.
        /// </summary>
        private int RequestMainView_Width;
        private int RequestMainView_Height;
        /// <summary>
        /// List copy of LookUpStates, so FindIndex can search it with a predicate.
        /// </summary>
        private List<string> LookUpStatesTemp;
        #endregion
        #endregion

        #region Properties
        private string[] _LookUpStates;
        /// <summary>
        /// Set by the LookUpStates binding. Every new array refills the state spinner, so the
        /// setter expects a non-null array, because ToList throws on null.
        /// </summary>
        public string[] LookUpStates
        {
            get => _LookUpStates;
            set
            {
                _LookUpStates = value;
                SetDdlStates();
            }
        }

        /// <summary>
        /// Replaces the spinner items and preselects the entry whose text matches State, ignoring
        /// case. When nothing matches, the spinner keeps its current selection.
        /// </summary>
        private void SetDdlStates()
        {
            ddlState.ItemsSource = LookUpStates;
            LookUpStatesTemp = LookUpStates.ToList();
            // For example, State "ohio" against {"California", "Ohio"} gives idx 1, so "Ohio" is
            // selected. An empty State text gives -1.
            int idx = LookUpStatesTemp.FindIndex(x => x.Equals(State.Text, StringComparison.OrdinalIgnoreCase));
            if (idx > -1) ddlState.SetSelection(idx);
            
        }

        /// <summary>
        /// Bound to WSType_Desc. Only "n" or an empty string changes the label, to "None". Any
        /// other value, including null, leaves the label text from the layout as it is.
        /// </summary>
        public string WorkSchedule
        {
            get { return lblWorkSchedule.Text; }
            set
            {
                if (value == "n" || value == "") lblWorkSchedule.Text = "None";
            }
        }

        /// <summary>
        /// Bound to Isloading. The getter is true only when the progress bar is fully Visible, so
        /// both Gone and Invisible count as hidden.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return loader_new_req_page3.Visibility != ViewStates.Gone && loader_new_req_page3.Visibility != ViewStates.Invisible;
            }
            set
            {
                if (!value)
                {
                    loader_new_req_page3.Visibility = ViewStates.Gone;
                }
                else
                    loader_new_req_page3.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Bound to IsExtendedMode. Only the exact string "true" selects extended mode; "True",
        /// null or anything else means a new request. The getter answers "false" whatever the
        /// stored mode is.
        /// </summary>
        public string ExtendedModel
        {
            get { return "false"; }
            set
            {
                isExtended = value == "true";
                // Both sections are decided again because the mode can arrive after OnCreate has
                // already run them with isExtended still false.
                AssignAddressChange();
                DisplayWorkSchedule();
            }
        }

        /// <summary>
        /// The getter reports the box's current visibility, not the last value bound.
        /// </summary>
        public bool IsPregnancy
        {
            get { return PregnancyViewBox.Visibility == ViewStates.Visible; }
            set
            {
                // The visibility set here is decided again by IsPregnant(), posted behind the
                // txtIsPregnant text that may still be queued, so the final state follows that text.
                PregnancyViewBox.Visibility = (value) ? ViewStates.Visible : ViewStates.Gone;
                // new Handler() attaches to the looper of the calling thread, here the UI thread.
                // A delay of 0 therefore runs IsPregnant on a later pass of that queue.
                new Handler().PostDelayed(IsPregnant, 0);
            }
        }

        protected override int LayoutResource => Resource.Layout.activity_request_new_leave_in_page3;

        private string _isUnknownLeave;
        /// <summary>
        /// Bound to the view model's IsUnknownLeave. DisplayLeaveDates compares it with "true", so
        /// any other value falls through to the continuous or intermittent choice.
        /// </summary>
        public string IsUnknownLeave
        {
            get { return _isUnknownLeave; }
            set
            {
                _isUnknownLeave = value;
                // Posted behind the txtIsContinuous text that may still be queued, so the date boxes
                // follow the draft whenever it arrives.
                new Handler().PostDelayed(DisplayLeaveDates, 0);
            }
        }

        /// <summary>
        /// An empty list shows the "No days selected" message in place of rows. A non-empty list
        /// becomes the recycler's items. A null list throws when Count is read.
        /// </summary>
        public IList<IntermittentSingleDay> IntermitList
        {
            set
            {
                if (value.Count == 0)
                {
                    NoIntermittmentDays.Text = "No days selected";
                    NoIntermittmentDays.Visibility = ViewStates.Visible;
                }
                else
                {
                    IntermitTableView.ItemsSource = value;
                }
            }
        }

        /// <summary>
        /// Each Is...Hidden property collapses its email row with Gone, so the row takes no space,
        /// and shows it again when false. The getter reads the row's visibility back.
        /// </summary>
        public bool IsSupervisorHidden
        {
            get { return RowSupervisorEmail.Visibility == ViewStates.Gone; }
            set
            {
                RowSupervisorEmail.Visibility = (value) ? ViewStates.Gone : ViewStates.Visible;
            }
        }
        public bool IsHRHidden
        {
            get { return RowHREmail.Visibility == ViewStates.Gone; }
            set
            {
                RowHREmail.Visibility = (value) ? ViewStates.Gone : ViewStates.Visible;
            }
        }
        public bool IsOtherContactHidden
        {
            get { return RowOtherContactEmail.Visibility == ViewStates.Gone; }
            set
            {
                RowOtherContactEmail.Visibility = (value) ? ViewStates.Gone : ViewStates.Visible;
            }
        }
        #endregion

        #region Functions

        #region Lifecycle functions
        /// <summary>
        /// The order is: find views, apply default visibility, attach bindings, then run the checks
        /// that read bound values. The checks run last so they see what the bindings have already
        /// pushed.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_request_new_leave_in_page3);

            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);


            Step1 = FindViewById<Button>(Resource.Id.Step1);
            Step2 = FindViewById<Button>(Resource.Id.Step2);
            Step3 = FindViewById<Button>(Resource.Id.Step3);

            // Step three is marked complete before the buttons are coloured, so Step3 always gets
            // the completed colour. Steps one and two follow their stored flags.
            Settings.IsStepThreeCompleted = true;

            Step1.SetBackgroundColor(Color.ParseColor((Settings.IsStepOneCompleted) ? "#2285c8" : "#727272"));
            Step2.SetBackgroundColor(Color.ParseColor((Settings.IsStepTwoCompleted) ? "#2285c8" : "#727272"));
            Step3.SetBackgroundColor(Color.ParseColor((Settings.IsStepThreeCompleted) ? "#2285c8" : "#727272"));

            WorkInformationSection = FindViewById<CardView>(Resource.Id.WorkInformationSection);
            LeaveInformationSection = FindViewById<CardView>(Resource.Id.LeaveInformationSection);
            SwtchAddressChangeSection = FindViewById<CardView>(Resource.Id.SwtchAddressChangeSection);
            LeaveRelatedToSection = FindViewById<LinearLayout>(Resource.Id.LeaveRelatedToSection);
            // Kept collapsed until AssignDRWCSectionVariables finds a RELATEDTO setting that
            // enables it.
            LeaveRelatedToSection.Visibility = ViewStates.Gone;
            PregnancyViewBox = FindViewById<CardView>(Resource.Id.PregnancyViewBox);
            IntermitViewBox = FindViewById<CardView>(Resource.Id.IntermitViewBox);
            ContinuousViewBox = FindViewById<CardView>(Resource.Id.ContinuousViewBox);
            LblInstructions_req_new_leave_page3 = FindViewById<TextView>(Resource.Id.LblInstructions_req_new_leave_page3);
            lblWorkSchedule = FindViewById<TextView>(Resource.Id.lblWorkSchedule);
            SwtchAddressChange = FindViewById<CheckBox>(Resource.Id.SwtchAddressChange);
            ChangeOfAddress_Container = FindViewById<LinearLayout>(Resource.Id.ChangeOfAddress_Container);
            SendConfirmation_Container = FindViewById<CardView>(Resource.Id.SendConfirmation_Container);
            ChkSupervisorEmail = FindViewById<CheckBox>(Resource.Id.ChkSupervisorEmail);
            ChkHREmail = FindViewById<CheckBox>(Resource.Id.ChkHREmail);
            ChkOtherContactEmail = FindViewById<CheckBox>(Resource.Id.ChkOtherContactEmail);
            txtSupervisorEmail = FindViewById<TextView>(Resource.Id.txtSupervisorEmail);
            txtHREmail = FindViewById<TextView>(Resource.Id.txtHREmail);
            txtOtherContactEmail = FindViewById<TextView>(Resource.Id.txtOtherContactEmail);
            txtOtherEmail = FindViewById<TextView>(Resource.Id.txtOtherEmail);
            RowSupervisorEmail = FindViewById<LinearLayout>(Resource.Id.RowSupervisorEmail);
            RowHREmail = FindViewById<LinearLayout>(Resource.Id.RowHREmail);
            RowOtherContactEmail = FindViewById<LinearLayout>(Resource.Id.RowOtherContactEmail);
            NextBtn_req_4 = FindViewById<Button>(Resource.Id.NextBtn_req_4);
            CancelBtn_req_4 = FindViewById<Button>(Resource.Id.CancelBtn_req_4);
            txtIsContinuous = FindViewById<EditText>(Resource.Id.txtIsContinuous);
            txtIsPregnant = FindViewById<EditText>(Resource.Id.txtIsPregnant);
            Address1 = FindViewById<EditText>(Resource.Id.Address1);
            Address2 = FindViewById<EditText>(Resource.Id.Address2);
            City = FindViewById<EditText>(Resource.Id.City);
            Zip = FindViewById<EditText>(Resource.Id.Zip);
            PersonalN = FindViewById<EditText>(Resource.Id.PersonalN);
            ddlState = FindViewById<PeldeviaSpinner>(Resource.Id.ddlState);
            State = FindViewById<EditText>(Resource.Id.State);

            // Shared background for every editable address field and the other-email field.
            Color color = new Color(240, 240, 240);
            Address1.SetBackgroundColor(color);
            Address2.SetBackgroundColor(color);
            City.SetBackgroundColor(color);
            Zip.SetBackgroundColor(color);
            PersonalN.SetBackgroundColor(color);
            ddlState.SetBackgroundColor(color);
            State.SetBackgroundColor(color);
            txtOtherEmail.SetBackgroundColor(color);
            ddlState.Focusable = true;
            ddlState.FocusableInTouchMode = true;
            // Starting items for the spinner, replaced as soon as the LookUpStates binding sets a
            // value.
            ddlState.ItemsSource = new string[] { "California", "Ohio" };
            ddlState.ItemSelected += (object sender, AdapterView.ItemSelectedEventArgs e) => { };



            ContinuousDateView = FindViewById<TextView>(Resource.Id.ContinuousDateView);
            lbl_EDD = FindViewById<TextView>(Resource.Id.lbl_EDD);
            lbl_pregnancyPlan = FindViewById<TextView>(Resource.Id.lbl_pregnancyPlan);
            loader_new_req_page3 = FindViewById<ProgressBar>(Resource.Id.loader_new_req);
            IntermitTableView = FindViewById<MvxRecyclerView>(Resource.Id.IntermitTableView);

            // The sizes are taken once, when the activity is created.
            DisplayMetrics displayMetrics = Resources.DisplayMetrics;
            RequestMainView_Width = displayMetrics.WidthPixels;
            RequestMainView_Height = displayMetrics.HeightPixels;

            // Decided again by the ExtendedModel binding further down, once the mode is known.
            AssignAddressChange();
            
            // Only a user tap raises Click. The address container then follows the box's new
            // state: checked shows the fields, unchecked collapses them.
            SwtchAddressChange.Click += (object sender, EventArgs e) =>
            {
                CheckBox thischeckbox = (CheckBox)sender;

                if (thischeckbox.Checked)
                {
                    SetChangeOfAddress();
                }
                else
                {
                    ResetView();
                }
            };

            LeaveInformationSection.Visibility = ViewStates.Visible;

            // Like AssignAddressChange, decided again by the ExtendedModel binding.
            DisplayWorkSchedule();

            // Databind button click to view model command
            this.CreateBinding(Step1).To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.GoToStep1).Apply();
            // Each CreateBinding ties a control, or a named property of this activity, to a view
            // model member. For("...") names the activity property whose setter receives the
            // value.
            this.CreateBinding(Step2).To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.GoToStep2).Apply();
            this.CreateBinding(NextBtn_req_4).To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.SubmitCommand).Apply();
            this.CreateBinding(CancelBtn_req_4).To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.CancelCommand).Apply();
            // These EditText bindings feed the text that IsPregnant and DisplayLeaveDates compare
            // with "true".
            this.CreateBinding(txtIsPregnant).To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.IsPregnant).Apply();
            this.CreateBinding(txtIsContinuous).To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.IsContinuous).Apply();
            this.CreateBinding(this).For("IsUnknownLeave").To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.IsUnknownLeave).Apply();
            this.CreateBinding(this).For("WorkSchedule").To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.WSType_Desc).Apply();
            this.CreateBinding(lbl_EDD).To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.EDCDate).Apply();
            this.CreateBinding(lbl_pregnancyPlan).To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.Comment).Apply();
            this.CreateBinding(Address1).To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.H_Address1).Apply();
            this.CreateBinding(Address2).To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.H_Address2).Apply();
            this.CreateBinding(Zip).To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.H_Zip).Apply();
            this.CreateBinding(City).To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.H_City).Apply();
            // The spinner's SelectedItem is bound before LookUpStates, so the item list may be
            // replaced after the bound state has been applied. SetDdlStates then restores the
            // selection from State.
            this.CreateBinding(ddlState).For("SelectedItem").To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.EmployeeState).Apply();
            this.CreateBinding(PersonalN).To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.H_Phone).Apply();
            this.CreateBinding(this).For("IsVisible").To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.Isloading).Apply();
            this.CreateBinding(this).For("IsLoaderVisible").To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.Isloading)
              .WithConversion("Visibility").Apply();
            this.CreateBinding(this).For("ShowSaveToast").To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.IsShowToast)
                .WithConversion("Visibility").Apply();
            // This keeps the checkbox in step with ChangeAddress. Setting Checked from code raises
            // no Click, so the container is not toggled by this binding.
            this.CreateBinding(SwtchAddressChange).For("Checked").To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.ChangeAddress).Apply();
            // From here on, a value arriving for IsExtendedMode re-runs the address and
            // work-schedule checks through the ExtendedModel setter.
            this.CreateBinding(this).For("ExtendedModel").To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.IsExtendedMode).Apply();
            this.CreateBinding(this).For("IsPregnancy").To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.IsPregnant).Apply();
            this.CreateBinding(this).For("LookUpStates").To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.LookUpStates).Apply();
            this.CreateBinding(this).For("IsRequestConfirmationEmailHidden").To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.IsRequestConfirmationEmailHidden).Apply();
            this.CreateBinding(txtSupervisorEmail).For("Text").To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.txtSupervisorEmail).Apply();
            this.CreateBinding(txtHREmail).For("Text").To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.txtHRRepEmail).Apply();
            this.CreateBinding(txtOtherContactEmail).For("Text").To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.txtOtherContactEmail).Apply();
            this.CreateBinding(txtOtherEmail).For("Text").To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.txtOtherEmail).Apply();
            this.CreateBinding(this).For("IsSupervisorHidden").To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.hideTxtSupervisorEmail).Apply();
            this.CreateBinding(this).For("IsHRHidden").To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.hideTxtHREmail).Apply();
            this.CreateBinding(this).For("IsOtherContactHidden").To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.hideTxtOtherContactEmail).Apply();
            this.CreateBinding(ChkSupervisorEmail).For("Checked").To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.ChkSupervisorEmail).Apply();
            this.CreateBinding(ChkHREmail).For("Checked").To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.ChkHREmail).Apply();
            this.CreateBinding(ChkOtherContactEmail).For("Checked").To<RequestNewViewLeaveStepThreeViewModel>(vm => vm.ChkOtherContactEmail).Apply();

            // isExtended holds whatever the ExtendedModel binding has set so far. The title and
            // instructions are chosen only here and are not chosen again when the mode changes
            // later.
            if (isExtended)
            {
                Title = Settings.dynamicSettings.EXTEND_4_LABEL;
                LblInstructions_req_new_leave_page3.Text = Settings.dynamicSettings.EXTEND_4_DESC;
            }
            else
            {
                Title = Settings.dynamicSettings.ADDNEW_4_LABEL;
                LblInstructions_req_new_leave_page3.Text = Settings.dynamicSettings.ADDNEW_4_DESC;
            }
            // The instructions label is made focusable and then clicked once programmatically.
            LblInstructions_req_new_leave_page3.Focusable = true;
            LblInstructions_req_new_leave_page3.FocusableInTouchMode = true;
            LblInstructions_req_new_leave_page3.PerformClick();
            
            // Later changes of the bound flag hide or show the container through the property.
            if (IsRequestConfirmationEmailHidden)
            {
                SendConfirmation_Container.Visibility = ViewStates.Gone;
            }

            // Both checks run now against the text already bound. Later changes reach them through
            // the handlers posted by the IsUnknownLeave and IsPregnancy setters.
            DisplayLeaveDates();
            IsPregnant();

            // Runs once, using the mode known at this point.
            AssignDRWCSectionVariables();
            
        }
        #endregion

        /// <summary>
        /// Shows the work information card only when the setting for the current mode allows it.
        /// The card is collapsed first, so a repeat call after a mode change never leaves the other
        /// mode's choice in place.
        /// </summary>
        private void DisplayWorkSchedule()
        {
            bWorkScheduleEnabled = false;
            WorkInformationSection.Visibility = ViewStates.Gone;

            if (isExtended)
            {
                if (Settings.dynamicSettings.EXTEND_2_WORKSCHEDULEENABLED)
                {
                    bWorkScheduleEnabled = true;
                    WorkInformationSection.Visibility = ViewStates.Visible;
                }
            }
            else
            {
                if (Settings.dynamicSettings.ADDNEW_2_WORKSCHEDULEENABLED)
                {
                    bWorkScheduleEnabled = true;
                    WorkInformationSection.Visibility = ViewStates.Visible;
                }
            }
        }

        /// <summary>
        /// Chooses between the continuous and intermittent date boxes. An unknown leave collapses
        /// both; otherwise txtIsContinuous decides which one is shown.
        /// </summary>
        private void DisplayLeaveDates()
        {

            // This is a string comparison, so a null IsUnknownLeave behaves like "false".
            if (IsUnknownLeave == "true")
            {
                // Hide all if is Unknown Leave
                IntermitViewBox.Visibility = ViewStates.Gone;
                ContinuousViewBox.Visibility = ViewStates.Gone;
            } else
            {
                // if required to display
                if (txtIsContinuous.Text == "true")
                {
                    IsContinuous = true;
                    IntermitViewBox.Visibility = ViewStates.Gone;
                    ContinuousViewBox.Visibility = ViewStates.Visible;

                    // These dates require Settings.CurrentLeaveRequest to be set. The "/" in the
                    // pattern is replaced by the current culture's date separator.
                    string displayContinuousStartDate = Settings.CurrentLeaveRequest.ReqBegDate.ToString("MM/dd/yyyy");
                    string displayContinuousEndDate = Settings.CurrentLeaveRequest.ReqEndDate.ToString("MM/dd/yyyy");

                    // The text is shown as "start - end", with both dates in month/day/year order.
                    ContinuousDateView.Text = displayContinuousStartDate + " - " + displayContinuousEndDate;
                }
                else
                {
                    IsContinuous = false;
                    IntermitViewBox.Visibility = ViewStates.Visible;
                    ContinuousViewBox.Visibility = ViewStates.Gone;
                }

                
            }


        }

        /// <summary>
        /// Shows the address change toggle only when the current mode's EDITABLE setting is on.
        /// Like DisplayWorkSchedule, it resets first so it can safely run again after ExtendedModel
        /// changes.
        /// </summary>
        private void AssignAddressChange()
        {
            bChangeAddressEnabled = false;
            SwtchAddressChangeSection.Visibility = ViewStates.Gone;
            if (isExtended)
            {
                if (Settings.dynamicSettings.EXTEND_3_EDITABLE)
                {
                    bChangeAddressEnabled = true;
                    SwtchAddressChangeSection.Visibility = ViewStates.Visible;
                }
            }
            else
            {
                if (Settings.dynamicSettings.ADDNEW_3_EDITABLE)
                {
                    bChangeAddressEnabled = true;
                    SwtchAddressChangeSection.Visibility = ViewStates.Visible;
                }
            }
        }

        /// <summary>
        /// Shows the address fields. The caller is the checkbox Click handler, when the box becomes
        /// checked.
        /// </summary>
        private void SetChangeOfAddress()
        {
            ChangeOfAddress_Container.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Collapses the address fields when the box is unchecked. The field values and their
        /// bindings stay as they are.
        /// </summary>
        private void ResetView()
        {
            ChangeOfAddress_Container.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Back does not finish this step. MoveTaskToBack(false) sends the whole task to the
        /// background only when this activity is the root of its task; otherwise the call has no
        /// effect.
        /// </summary>
        public override void OnBackPressed()
        {
            MoveTaskToBack(false);
        }

        /// <summary>
        /// Shows the pregnancy box when txtIsPregnant reads exactly "true", and collapses it
        /// otherwise. This overrides whatever the IsPregnancy setter set just before.
        /// </summary>
        private void IsPregnant()
        {
            if(txtIsPregnant.Text == "true")
            {
                PregnancyViewBox.Visibility = ViewStates.Visible;
            } else
            {
                PregnancyViewBox.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Reads the RELATEDTO setting for the current mode: "DM", "WC" or "BOTH" enable the
        /// section with the matching flags, and any other string clears them. The match is
        /// case-sensitive.
        /// </summary>
        private void AssignDRWCSectionVariables()
        {
            if (isExtended)
            {
                

                // A null setting skips the switch and leaves all three flags at their current
                // values, false on the first run.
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

            // The section is only ever made visible here, never collapsed again. Its hidden state
            // comes from OnCreate.
            if (DMWCSectionEnabled)
            {
                LeaveRelatedToSection.Visibility = ViewStates.Visible;
            }
        }
        #endregion
    }
}

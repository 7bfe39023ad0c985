/*
 * Runs the final step of a leave request: it reloads the cached draft, shows it, lets the user
 * confirm the home address and the confirmation emails, and submits it. The constructor starts two
 * background loads. One loads the employee's contact data and then the state list. The other reads
 * whether the confirmation-email section is hidden. Initialize reads the navigation flags and
 * pulls the draft from BlobCache into Settings.CurrentLeaveRequest through getData. That shared
 * request object is the main state. getData replaces it, and DoSaveLeave fills in durations,
 * address, emails and creation mode, sends it with SaveLeave, and on success clears the step
 * flags, the cached draft and the request. The remaining commands move back to step one or two, or
 * to the home or root view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Akavache;
using Cheesebaron.MvxPlugins.Connectivity;
using Cheesebaron.MvxPlugins.DeviceInfo;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Validation;
using MvvmCross.ViewModels;
using Peldevia.myleave.SharedLib.Functions;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Services;



namespace Peldevia.myleave.SharedLib.ViewModels
{
    /// <summary>
    /// Bound by the third-step screen; every public property raises a change notification so the
    /// view refreshes when the unawaited loads and the cached draft arrive later.
    /// </summary>
    public class RequestNewViewLeaveStepThreeViewModel : BaseViewModel
    {


        readonly IService _httpService;
        public Employee CurrentEmployee;
        private IMvxPeldeviaToastService toastService;
        private IValidator validator;
        /// <summary>
        /// Filled from DropDownRepositoryData in the constructor.
        /// </summary>
        private Dictionary<string, string> ListOfLeaveFor, ListOfLeaveForOther, ListOfRelation;
        private List<LkupWorkSchedule> ListWorkSchedule;
        /// <summary>
        /// Both this flag and isResume are set from the same IsReloaded navigation value in
        /// Initialize; isResume is passed on as IsResume when moving back to an earlier step.
        /// </summary>
        private bool isReloaded;
        private bool isResume;
        /// <summary>
        /// Null until GetListHomeStates completes; it maps a state code to its description when
        /// loading and a description back to its ItemValue when saving.
        /// </summary>
        private List<LookUpItem> LookUpAllStates;
        private string _EmployeeState;
        private string[] _LookUpStates;
        private bool _IsRequestConfirmationEmailHidden;
        private MvxCommand _cancelCommand, _submitCommand, _goToStep2, _goToHome, _goToStep1;

        private bool _chkDisability;
        private bool _chkWorkInjury;
        private string _relatedQI;
        private string _reasonDesc;
        private string _eDCDate;
        private string _selectedPolicy;
        private string _referenceId;
        private string _g_WIR_EE_Comment;
        private string _DurationType, _WSType, _WSType_Desc;
        private string _reqBegDate, _reqEndDate, _payCodeId, _isContinuous, _isUnknownLeave, _isPregnant, _nbDays;
        /// <summary>
        /// Public field behind AdtnlInfoChangeFlag; writing it directly skips the change
        /// notification.
        /// </summary>
        public bool _adtnlInfoChangeFlag;
        private string _H_Address1, _H_Address2, _H_City, _H_State, _H_Zip, _H_Email1, _H_Email2, _H_Phone;
        private string _LeaveRelateToText, _Comment, _ChangeAddress;
        /// <summary>
        /// Replaced as a whole in getData; the auto-property raises nothing, so getData raises the
        /// change by name afterwards.
        /// </summary>
        public ObservableCollection<IntermittentSingleDay> ListIntermittentDays { get; set; }
        public event EventHandler UpdateViewClientHandler;
        private bool isExtended;
        /// <summary>
        /// String mirror of IsExtended ("true"/"false"), kept in step by the IsExtended setter.
        /// </summary>
        private string isExtendedMode;
        private string _txtSupervisorEmail;
        private bool _hideTxtSupervisorEmail;
        private bool _ChkSupervisorEmail;
        private string _txtHRRepEmail;
        private bool _hideTxtHREmail;
        private bool _ChkHREmail;
        private string _txtOtherContactEmail;
        private bool _hideTxtOtherContactEmail;
        private bool _ChkOtherContactEmail;
        private string _txtOtherEmail;

        /// <summary>
        /// The draft request is reset first, so code reading Settings.CurrentLeaveRequest before
        /// the cached draft arrives sees an empty item rather than the one left by an earlier
        /// screen.
        /// </summary>
        public RequestNewViewLeaveStepThreeViewModel(IService HttpService, IConnectivity DeviceConnectivity, IDeviceInfo deviceInfo,
            IValidator Validator, IMvxPeldeviaToastService ToastService
            ) : base(HttpService, DeviceConnectivity, deviceInfo)
        {
            Settings.CurrentLeaveRequest = new LeaveRequestItem();

            _httpService = HttpService;
            CurrentEmployee = new Employee();
            toastService = ToastService;
            validator = Validator;
            // Isloading goes true here and false at the end of the constructor, but LoadData does
            // not wait for its requests, so false here does not mean the data has arrived; getData
            // clears the flag again once the draft is applied.
            Isloading = true;
            this.IsShowToast = true;
            // Emptied before the loads start, so that the states they bring are not overwritten.
            this.LookUpStates = new string[0];
            LoadData();
            ListIntermittentDays = new ObservableCollection<IntermittentSingleDay>();
            ListOfLeaveFor = DropDownRepositoryData.GetListOfLeaveFor();
            ListOfLeaveForOther = DropDownRepositoryData.GetListOfLeaveForOther();
            ListOfRelation = DropDownRepositoryData.GetListOfRelation();
            this.Isloading = false;
            // Initialize later sets IsExtended, whose setter rewrites this to "true" or "false".
            this.IsExtendedMode = "";
        }

        /// <summary>
        /// Both requests run on the thread pool and are not awaited, so the constructor returns at
        /// once and their order of completion is not fixed; results reach the view only through the
        /// property setters' notifications.
        /// </summary>
        private async void LoadData()
        {
            Task.Run(async () => await GetEmployeeInfo());
            Task.Run(async () => IsRequestConfirmationEmailHidden = await CheckIfRequestConfirmationEmailHidden());

        }
        // Get list of states for home address
        public async Task GetListHomeStates()
        {
            // Lookup 2 is the list whose items feed the home-state picker (ItemValue is the code,
            // Description the text).
            APILookUpRequest apiState = new APILookUpRequest();
            apiState.LookUpName = 2;
            var ItemStates = _httpService.GetLookUpItems(apiState);
            await ItemStates;

            // After the await the task is finished, so this passes whenever the call did not
            // throw; a thrown exception propagates to the awaiting GetEmployeeInfo.
            if (ItemStates.IsCompleted)
            {
                CheckSessionExpiration();
                LookUpAllStates = ItemStates.Result;
            }
        }

        /// <summary>
        /// The service's bool is negated: a true result from the service makes the email section
        /// visible (false here), and a false result hides it. Int32.Parse throws FormatException if
        /// the session's cross-reference id is not numeric.
        /// </summary>
        private async Task<bool> CheckIfRequestConfirmationEmailHidden()
        {
            APIConfigClientRequest req = new APIConfigClientRequest();
            req.SID = Settings.oSession.SID;
            req.Ee_Er_XrefID = Int32.Parse(Settings.oSession.Session.Ee_Er_XrefId);
            req.UsersID = Settings.oSession.Session.UsersId;
            req.ConfigClientName = 0;

            var checked_config = _httpService.GetConfigClientRequestConfirmEmail(req);
            var success = await checked_config;

            if (checked_config.IsCompleted)
            {
                CheckSessionExpiration();
                return !success;
            }

            return false;
        }

        /// <summary>
        /// Copies the employee's home address, phone and three contact emails into the bound
        /// properties, then loads the state list so the state code can be shown as a description.
        /// Each contact checkbox starts ticked; when its email is null or empty it is unticked and
        /// its field hidden. For example, an empty supervisor email gives ChkSupervisorEmail false
        /// and hideTxtSupervisorEmail true, and DoSaveLeave then leaves confirmation address 1
        /// unset.
        /// </summary>
        private async Task<EmployeeInfo> GetEmployeeInfo()
        {
            EmployeeInfoRequest req = new EmployeeInfoRequest();
            req.SID = Settings.oSession.SID;
            req.Ee_Er_XrefID = Int32.Parse(Settings.oSession.Session.Ee_Er_XrefId);
            req.UserId = Settings.oSession.Session.UsersId;

            var result = _httpService.GetEmployeeInfo(req);
            var res = await result;

            if (result.IsCompleted)
            {
                CheckSessionExpiration();
                H_Address1 = res.Address1;
                H_Address2 = res.Address2;
                H_City = res.City;
                H_State = res.State;
                H_Zip = res.Zip;
                H_Email1 = res.PersonalEmail1;
                H_Email2 = res.PersonalEmail2;
                H_Phone = res.PersonalPhoneNumber;
                this.txtSupervisorEmail = res.SupervisorEmail;
                this.txtHRRepEmail = res.HRRepEmail;
                this.txtOtherContactEmail = res.OtherContactEmail;
                this.ChkSupervisorEmail = true;
                this.ChkHREmail = true;
                this.ChkOtherContactEmail = true;

                if (String.IsNullOrEmpty(this.txtSupervisorEmail))
                {
                    this.ChkSupervisorEmail = false;
                    this.hideTxtSupervisorEmail = true;
                }

                if (String.IsNullOrEmpty(this.txtHRRepEmail))
                {
                    this.ChkHREmail = false;
                    this.hideTxtHREmail = true;
                }

                if (String.IsNullOrEmpty(this.txtOtherContactEmail))
                {
                    this.ChkOtherContactEmail = false;
                    this.hideTxtOtherContactEmail = true;
                }

                // set employee state by getting list of state first then match the one with value = employee state value;
                // the spinner gets the list after that, so it finds the state
                await GetListHomeStates();
                // The state is matched by comparing each item's ItemValue text to the employee's
                // state code; no match gives null, which DoSaveLeave later turns into an empty
                // state id.
                this.EmployeeState = this.LookUpAllStates.Where(x => x.ItemValue.ToString() == res.State).FirstOrDefault()?.Description;
                this.RaisePropertyChanged("EmployeeState");
                LookUpStates = LookUpAllStates.Select(x => x.Description).ToArray();
                this.RaisePropertyChanged("LookUpStates");
            }
            return res;
        }

        public string EmployeeState
        {
            get { return _EmployeeState; }
            set
            {
                _EmployeeState = value;
                RaisePropertyChanged(() => EmployeeState);
            }
        }

        public string[] LookUpStates
        {
            get { return _LookUpStates; }
            set
            {
                _LookUpStates = value;
                RaisePropertyChanged(() => LookUpStates);
            }
        }

        /// <summary>
        /// The navigation parameter must be a NavigationData; otherwise the cast yields null and
        /// reading its flags throws. LoadSavedValue is async void, so Initialize returns before the
        /// draft has been read.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            NavigationData navData = (this._parameters as NavigationData);
            this.isReloaded = navData.IsReloaded == 1;
            this.IsExtended = navData.IsExtended == 1;
            this.isResume = navData.IsReloaded == 1;

            LoadSavedValue();

        }

        private async void LoadSavedValue()
        {
            try
            {
                // The draft is cached per user under AuthenticationID + "_LeaveRequest". The step
                // screens read it from there, and it is invalidated after a successful save. A
                // missing draft arrives as an error and, like the catch below, changes nothing.
                BlobCache.LocalMachine.GetObject<LeaveRequestItem>(Settings.oSession.Session.AuthenticationID + "_LeaveRequest").Subscribe(x => getData(x), ex => { });
            }
            catch (KeyNotFoundException)
            {

            }
        }

        /// <summary>
        /// Picks the duration label from dynamic settings by extended mode, duration type and
        /// IsUnknownLeave, so it must run after IsUnknownLeave is set, as getData does. Example:
        /// not extended, INTERMITTENT, IsUnknownLeave "true" gives ADDNEW_2_DATEUNKNOWNLABEL. A
        /// duration type that is neither constant leaves DurationType unchanged.
        /// </summary>
        protected void AssignDurationTypeLabel()
        {
            if (this.IsExtended)
            {
                if (Settings.CurrentLeaveRequest.DurationType == Constant.INTERMITTENT)
                {
                    if (this.IsUnknownLeave == "true")
                    {
                        this.DurationType = Settings.dynamicSettings.EXTEND_2_DATEUNKNOWNLABEL;
                    }
                    else
                    {
                        this.DurationType = Settings.dynamicSettings.EXTEND_2_INTERMITTENTLABEL;
                    }
                }
                if (Settings.CurrentLeaveRequest.DurationType == Constant.CONTINUOUS)
                {
                    this.DurationType = Settings.dynamicSettings.EXTEND_2_CONTINUOUSLABEL;
                }
            }
            else
            {
                if (Settings.CurrentLeaveRequest.DurationType == Constant.INTERMITTENT)
                {
                    if (this.IsUnknownLeave == "true")
                    {
                        this.DurationType = Settings.dynamicSettings.ADDNEW_2_DATEUNKNOWNLABEL;
                    }
                    else
                    {
                        this.DurationType = Settings.dynamicSettings.ADDNEW_2_INTERMITTENTLABEL;
                    }
                    
                }
                if (Settings.CurrentLeaveRequest.DurationType == Constant.CONTINUOUS)
                {
                    this.DurationType = Settings.dynamicSettings.ADDNEW_2_CONTINUOUSLABEL;
                }
            }
        }

        /// <summary>
        /// Makes the cached draft the shared current request and copies its fields into the bound
        /// properties; booleans become "true"/"false" strings for the view.
        /// </summary>
        private async void getData(LeaveRequestItem item)
        {
            Settings.CurrentLeaveRequest = item;
            ReferenceId = Settings.CurrentLeaveRequest.ReferenceID.ToString();
            AdtnlInfoChangeFlag = Settings.CurrentLeaveRequest.AdtnlInfoChangedFlag;
            CheckDisability = Settings.CurrentLeaveRequest.IsDisability;
            ChkWorkInjury = Settings.CurrentLeaveRequest.IsWorkInjury;
            this.ReasonDesc = Settings.CurrentLeaveRequest.ReasonDesc;
            // An unset date formats as the default DateTime, which the EDCDate getter hides by
            // returning "".
            EDCDate = Settings.CurrentLeaveRequest.EDCDate.ToString("d");
            g_WIR_EE_Comment = Settings.CurrentLeaveRequest.Comment;
            this.IsContinuous = Settings.CurrentLeaveRequest.IsContinuous ? "true" : "false";
            this.IsUnknownLeave = Settings.CurrentLeaveRequest.isUnknownLeave ? "true" : "false";
            AssignDurationTypeLabel();
            this.SelectedPolicy = Settings.CurrentLeaveRequest.SelectedPolicy;
            // Pregnancy is derived only from the exact policy text "Your Pregnancy"; any other
            // policy gives "false".
            this.IsPregnant = SelectedPolicy == "Your Pregnancy" ? "true" : "false";
            ReqBegDate = Settings.CurrentLeaveRequest.ReqBegDate.ToString("d");
            ReqEndDate = Settings.CurrentLeaveRequest.ReqEndDate.ToString("d");
            // An empty schedule type keeps whatever WSType and WSType_Desc already hold.
            if(Settings.CurrentLeaveRequest.WorkScheduleType != "") { 
                WSType = Settings.CurrentLeaveRequest.WorkScheduleType;
                WSType_Desc = Settings.CurrentLeaveRequest.WorkScheduleTypeDesc;
            }
            PayCodeId = Settings.CurrentLeaveRequest.PayCodeId1;
            // This count is what Nbdays returns while either request date is blank, which is the
            // case for an unset date.
            Nbdays = Settings.CurrentLeaveRequest.aSelDates.Count.ToString();
            Comment = Settings.CurrentLeaveRequest.Comment;
            
            // Builds the "related to" text from the two flags: both set gives "Disability &
            // Injury", only one gives "Disability" or "Injury", neither gives "".
            String tmpTxt = "";
            if (CheckDisability && ChkWorkInjury)
                tmpTxt += "Disability & Injury";

            if (CheckDisability && !ChkWorkInjury)
                tmpTxt += "Disability";

            if (!CheckDisability && ChkWorkInjury)
                tmpTxt += "Injury";

            if (!CheckDisability && !ChkWorkInjury)
                tmpTxt = "";
            LeaveRelateToText = tmpTxt;


            ObservableCollection<IntermittentSingleDay> OListIntermittentDays = new ObservableCollection<IntermittentSingleDay>();
            try
            {
                foreach (var sdate in Settings.CurrentLeaveRequest.aSelDates)
                {
                    // Writes the display text onto each selected-date object, e.g. 4 hours and 30
                    // minutes gives "4.30hrs"; the objects are the draft's own, so the text is
                    // also set on the request.
                    sdate.TimeAsString = sdate.DurationHours.ToString() + "." + sdate.SelectedMinutes.ToString() +
                                         "hrs";
                    OListIntermittentDays.Add(sdate);

                }

                // The list is built in a local and swapped in at the end, so the view gets one
                // notification with the full list.
                ListIntermittentDays = OListIntermittentDays;
                this.RaisePropertyChanged("ListIntermittentDays");
            }
            catch (Exception ex)
            {
                ShowErrorMessage("Please contact Admin or check your network", ex);
            }
            this.Isloading = false;

        }

        /// <summary>
        /// Computes the leave length in hours and in weeks from a two-week schedule. workschedule
        /// needs at least 14 daily hour values, indexed from firstsundate. The first loop sums them
        /// into two weekly totals. Each day from begdate to enddate inclusive is then mapped to its
        /// slot by days since firstsundate modulo 14. FULLDAY adds that day's hours, HALFDAY adds
        /// half, and OTHER adds durationhours on scheduled days only. Week shares divide by that
        /// week's total and are skipped when it is zero. Example: 8 hours Monday to Friday in both
        /// weeks, FULLDAY, Monday to Friday gives 40 hours and 5 × 8/40 = 1.0 week.
        /// </summary>
        public void CalcDurationPeriod(DateTime begdate, DateTime enddate, int durationtypeid, int durationhours,
                List<double> workschedule, DateTime firstsundate, ref double durHours, ref double durWeeks)
        {
            //Work Schedule Array
            double[] wsbyWeek = new double[2]; //Weekly work schedule (hours per week)
            //duration for the leaves
            int jt;// j temporary variable
            double dt_hrs;//hours temporary variable
            double dt_wks;//weeks temporary variable


            //Get Weekly Schedule
            dt_hrs = 0;
            jt = 0;
            // Index 6 closes week one (wsbyWeek[0]) and index 13 closes week two (wsbyWeek[1]),
            // the running sum resetting after each.
            for (jt = 0; jt < 14; jt++)
            {
                dt_hrs = dt_hrs + workschedule[jt];
                if ((jt + 1) % 7 == 0)
                {
                    wsbyWeek[(jt + 1) / 7 - 1] = dt_hrs;
                    dt_hrs = 0;
                }
            }

            //Calculating Duration
            dt_hrs = 0;
            dt_wks = 0;
            // If any of the three dates is unset, both outputs stay 0.
            if (begdate != default(DateTime) && enddate != default(DateTime) && firstsundate != default(DateTime))
            {
                int i;
                // Inclusive day count: 1/1 to 1/5 gives 5 iterations.
                i = (int)(enddate - begdate).TotalDays + 1;

                for (int j = 0; j < i; j++)
                {
                    var currentDate = begdate;
                    // begdate must not precede firstsundate: C# % keeps the sign, so a negative
                    // offset gives a negative index and the array access throws. DoSaveLeave
                    // passes the Sunday on or before the begin date, so the offset starts at 0 or
                    // more.
                    jt = (int)currentDate.AddDays(j).Subtract(firstsundate).TotalDays;
                    jt = jt % 14; // get schedule index
                    if (durationtypeid == Settings.staticSettings.LU_DURATIONTYPE_OTHER)
                    {
                        //For intermittent case add up duration
                        if (workschedule[jt] > 0)
                        {
                            dt_hrs += Convert.ToDouble(durationhours);
                            if (wsbyWeek[jt / 7] > 0)
                            {
                                dt_wks += Convert.ToDouble(durationhours) / wsbyWeek[jt / 7];
                            }
                        }
                    }
                    //For other cases the weekly schedule durations/7
                    else if (durationtypeid == Settings.staticSettings.LU_DURATIONTYPE_FULLDAY)
                    {
                        dt_hrs = dt_hrs + workschedule[jt];
                        if (wsbyWeek[jt / 7] > 0)
                        {
                            dt_wks = dt_wks + workschedule[jt] / wsbyWeek[jt / 7];
                        }
                    }
                    else if (durationtypeid == Settings.staticSettings.LU_DURATIONTYPE_HALFDAY)
                    {
                        dt_hrs = dt_hrs + 0.5 * workschedule[jt];
                        if (wsbyWeek[jt / 7] > 0)
                        {
                            dt_wks = dt_wks + 0.5 * workschedule[jt] / wsbyWeek[jt / 7];
                        }
                    }
                }
            }

            durHours = dt_hrs;
            durWeeks = dt_wks;
        }

        /// <summary>
        /// Parses with the current culture; null or unparseable text lands in the catch and gives
        /// false.
        /// </summary>
        protected bool IsDate(string date)
        {
            try
            {
                DateTime dt = DateTime.Parse(date);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool IsRequestConfirmationEmailHidden
        {
            get { return _IsRequestConfirmationEmailHidden; }
            set
            {
                _IsRequestConfirmationEmailHidden = value;
                RaisePropertyChanged(() => IsRequestConfirmationEmailHidden);
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                // Each command is created on first read and the same instance is returned
                // afterwards.
                _cancelCommand = _cancelCommand ?? new MvxCommand(Cancel);
                return _cancelCommand;
            }
        }

        /// <summary>
        /// Clears the three step-completion flags and returns to the root view; the cached draft
        /// and the current request are left as they are.
        /// </summary>
        private async void Cancel()
        {
            Settings.IsStepOneCompleted = false;
            Settings.IsStepTwoCompleted = false;
            Settings.IsStepThreeCompleted = false;
            ShowViewModel<RootViewModel>();
        }


        private bool IsExecuting { get; set; }
        public ICommand SubmitCommand
        {
            get
            {
                _submitCommand = _submitCommand ?? new MvxCommand(SubmitLeave);
                return _submitCommand;
            }
        }
        /// <summary>
        /// The flag copied here is overwritten inside DoSaveLeave from ChangeAddress. Offline, the
        /// submit just returns without a message. IsExecuting makes a second tap a no-op while the
        /// first save is still awaited, and it is cleared only after DoSaveLeave returns.
        /// </summary>
        private async void SubmitLeave()
        {

            Settings.CurrentLeaveRequest.AdtnlInfoChangedFlag = AdtnlInfoChangeFlag;

            if (!IsConnected)
            {
                return;
            }

            if (IsExecuting)
            {
                return;
            }

            IsExecuting = true;

            // dialog instance
            Isloading = true;
            await DoSaveLeave();
            CheckSessionExpiration();
            this.Isloading = false;
            IsExecuting = false;
        }

        /// <summary>
        /// Completes the shared request and sends it. Continuous leave gets the full-day type and
        /// computed hours and weeks. Intermittent leave gets the other type and no computed
        /// duration. The address is sent only when ChangeAddress is "true". Confirmation emails are
        /// set only when the email section is shown. Returns the server's success flag, or false on
        /// invalid other emails or any exception.
        /// </summary>
        private async Task<bool> DoSaveLeave()
        {
            try
            {

                this.Isloading = true;
                //duration for the leaves
                DateTime dt_currentday = new DateTime();

                if (Settings.CurrentLeaveRequest.DurationType == Constant.CONTINUOUS)
                {
                    dt_currentday = Settings.CurrentLeaveRequest.ReqBegDate;
                    Settings.CurrentLeaveRequest.ReqDurationTypeId = Settings.staticSettings.LU_DURATIONTYPE_FULLDAY;
                    DateTime sundayforweek = dt_currentday.AddDays(-1);
                    int dayofweek = (int) dt_currentday.DayOfWeek;
                    // DayOfWeek counts from Sunday = 0, so stepping back that many days lands on
                    // the week's Sunday: a Wednesday (3) goes back 3 days. This Sunday anchors the
                    // two-week schedule index in CalcDurationPeriod.
                    sundayforweek = dt_currentday.AddDays(-dayofweek);
                    DateTime nextsundayforweek = sundayforweek.AddDays(7);
                    double durHours = 0.00;
                    double durWeeks = 0.0;
                    // The hour argument is integer division, so 1 h 45 min gives (105)/60 = 1; the
                    // full-day branch of CalcDurationPeriod does not read it.
                    CalcDurationPeriod(Settings.CurrentLeaveRequest.ReqBegDate, Settings.CurrentLeaveRequest.ReqEndDate,
                        Settings.CurrentLeaveRequest.ReqDurationTypeId,
                        (Settings.CurrentLeaveRequest.ReqDurationHour*60 +
                         Settings.CurrentLeaveRequest.ReqDurationMinute)/60,
                        Settings.CurrentLeaveRequest.BiweeklySchedule, sundayforweek,
                        ref durHours, ref durWeeks);
                    Settings.CurrentLeaveRequest.DurationWeeks = durWeeks;
                    Settings.CurrentLeaveRequest.DurationHours = durHours;
                }


                if (Settings.CurrentLeaveRequest.DurationType == Constant.INTERMITTENT)
                {
                    dt_currentday = DateTime.Now;
                    Settings.CurrentLeaveRequest.ReqDurationTypeId = Settings.staticSettings.LU_DURATIONTYPE_OTHER;
                }

                if (Settings.CurrentLeaveRequest.DurationType != Constant.INTERMITTENT && Settings.CurrentLeaveRequest.DurationType != Constant.CONTINUOUS)
                {
                    dt_currentday = DateTime.Now;

                }



                // An empty EDC date is stored as the fixed far-future date 01/01/2999; other text
                // is parsed with the current culture, and text that does not parse throws into the
                // catch below.
                Settings.CurrentLeaveRequest.EDCDate = this.EDCDate == "" ? DateTime.Parse("01/01/2999") : DateTime.Parse(this.EDCDate);

                // Maps the chosen description back to its ItemValue. A description missing from
                // the list, or a list not yet loaded, throws here and ends in the generic error
                // below.
                string stateId= this.EmployeeState != null ? LookUpAllStates.Where(x => x.Description == this.EmployeeState).FirstOrDefault().ItemValue.ToString() : "";

                bool adtnlInfoChangeFlag = false;
                // Compared case-insensitively to "TRUE"; null, empty or any other text keeps the
                // flag false, and the address fields below are then sent as empty strings.
                if (!String.IsNullOrEmpty(this.ChangeAddress) && this.ChangeAddress.ToUpper() == "TRUE")
                    adtnlInfoChangeFlag = true;

                Settings.CurrentLeaveRequest.AdtnlInfoChangedFlag = adtnlInfoChangeFlag;
                Settings.CurrentLeaveRequest.Address1 = adtnlInfoChangeFlag ? H_Address1 : "";
                Settings.CurrentLeaveRequest.Address2 = adtnlInfoChangeFlag ? H_Address2 : "";
                Settings.CurrentLeaveRequest.Zip = adtnlInfoChangeFlag ? H_Zip : "";
                Settings.CurrentLeaveRequest.City = adtnlInfoChangeFlag ? H_City : "";
                Settings.CurrentLeaveRequest.State = adtnlInfoChangeFlag ? stateId : "";
                Settings.CurrentLeaveRequest.Phone = adtnlInfoChangeFlag ? H_Phone : "";

                // Each week's total is the sum of its seven day fields; week two is summed the
                // same way below.
                Settings.CurrentLeaveRequest.g_WIR_W1_Total = Settings.CurrentLeaveRequest.g_WIR_W1_Sun +
                                                              Settings.CurrentLeaveRequest.g_WIR_W1_Mon +
                                                              Settings.CurrentLeaveRequest.g_WIR_W1_Tue +
                                                              Settings.CurrentLeaveRequest.g_WIR_W1_Wed +
                                                              Settings.CurrentLeaveRequest.g_WIR_W1_Thu +
                                                              Settings.CurrentLeaveRequest.g_WIR_W1_Fri +
                                                              Settings.CurrentLeaveRequest.g_WIR_W1_Sat;
                Settings.CurrentLeaveRequest.g_WIR_W2_Total = Settings.CurrentLeaveRequest.g_WIR_W2_Sun +
                                                              Settings.CurrentLeaveRequest.g_WIR_W2_Mon +
                                                              Settings.CurrentLeaveRequest.g_WIR_W2_Tue +
                                                              Settings.CurrentLeaveRequest.g_WIR_W2_Wed +
                                                              Settings.CurrentLeaveRequest.g_WIR_W2_Thu +
                                                              Settings.CurrentLeaveRequest.g_WIR_W2_Fri +
                                                              Settings.CurrentLeaveRequest.g_WIR_W2_Sat;
                // The creation mode is set for phones and tablets only; any other device type
                // leaves the request's existing value.
                switch (DeviceInfo.DeviceType)
                {
                    case Cheesebaron.MvxPlugins.DeviceInfo.DeviceType.Phone:
                        Settings.CurrentLeaveRequest.CreateModeId = 51975;
                        break;
                    case Cheesebaron.MvxPlugins.DeviceInfo.DeviceType.Tablet:
                        Settings.CurrentLeaveRequest.CreateModeId = 51974;
                        break;
                }

                // check for sending notification
                if (!IsRequestConfirmationEmailHidden)
                {
                    Settings.CurrentLeaveRequest.SendLeaveRequestConfirmationEmailEnabled = true;

                    // email 1 = supervisor email
                    if (!String.IsNullOrEmpty(this.txtSupervisorEmail) && this.ChkSupervisorEmail)
                    {
                        Settings.CurrentLeaveRequest.ConfirmationEmailAddress1 = this.txtSupervisorEmail;
                    }

                    // email 2 = other email
                    if (!String.IsNullOrEmpty(this.txtOtherEmail))
                    {
                        // The other-emails field is split on commas with spaces kept, and the
                        // first part that fails IsValidEmail stops the save before anything is
                        // sent.
                        string[] emailList = this.txtOtherEmail.Split(',');
                        foreach (string email in emailList)
                        {
                            if (!functions.IsValidEmail(email))
                            {
                                this.Isloading = false;
                                toastService.DisplayError("Other email(s) is not valid email.");
                                return false;
                            }
                        }

                        Settings.CurrentLeaveRequest.ConfirmationEmailAddress2 = this.txtOtherEmail;
                    }

                    // email 3 = hr email
                    if (!String.IsNullOrEmpty(this.txtHRRepEmail) && this.ChkHREmail)
                    {
                        Settings.CurrentLeaveRequest.ConfirmationEmailAddress3 = this.txtHRRepEmail;
                    }

                    // email 4 = other contact
                    if (!String.IsNullOrEmpty(this.txtOtherContactEmail) && this.ChkOtherContactEmail)
                    {
                        Settings.CurrentLeaveRequest.ConfirmationEmailAddress4 = this.txtOtherContactEmail;
                    }

                }


                // On success the order is: clear the step flags, drop the cached draft, reset the
                // shared request, then toast and go to the root view with feedback requested. On
                // failure the server's message is shown and the draft stays cached.
                var result = _httpService.SaveLeave(Settings.CurrentLeaveRequest);
                await result;
                if (result.IsCompleted)
                {
                    ActionresponseStates response = result.Result;

                    if (response.IsSuccessful)
                    {
                        CheckSessionExpiration();
                        Settings.IsStepOneCompleted = false;
                        Settings.IsStepTwoCompleted = false;
                        Settings.IsStepThreeCompleted = false;
                        await BlobCache.LocalMachine.Invalidate(Settings.oSession.Session.AuthenticationID + "_LeaveRequest");
                        Settings.CurrentLeaveRequest = new LeaveRequestItem();

                        this.Isloading = true;
                        toastService.DisplayToast("Leave Request Saved");
                        ShowViewModel<RootViewModel>(new NavigationDataString { IsFeedBack = true });
                    }
                    else
                    {
                        this.Isloading = false;
                        toastService.DisplayError(response.Msg);
                    }

                    return response.IsSuccessful;
                }
                else
                {
                    this.Isloading = false;
                    toastService.DisplayError(result.Exception.Message);
                    return false;
                }

            }
            catch (Exception ex)
            {
                // Any exception on the way, including parse and lookup failures above, ends here
                // with a generic message and a false result.
                this.Isloading = false;
                toastService.DisplayError("There was an error while processing this request. Please try again later.");
            }

            return false;

        }


        public ICommand GoToStep2
        {
            get
            {
                _goToStep2 = _goToStep2 ?? new MvxCommand(goStep2);
                return _goToStep2;
            }
        }

        /// <summary>
        /// Step two is opened with IsReloaded 1 and this screen's resume and extended flags, so it
        /// can reopen the draft in the same mode.
        /// </summary>
        private async void goStep2()
        {
            if (Settings.IsStepTwoCompleted)
            {
                this.isReloaded = true;
            }
                
            ShowViewModel<RequestNewLeaveViewStepTwoViewModel>(new NavigationData(){IsResume = this.isResume ? 1 : 0, IsReloaded = 1, IsExtended = this.IsExtended  ? 1 : 0  });
        }

        public ICommand GoToHome
        {
            get
            {
                _goToHome = _goToHome ?? new MvxCommand(GoHome);
                return _goToHome;
            }
        }

        /// <summary>
        /// Goes home without touching the step flags or the cached draft.
        /// </summary>
        private async void GoHome()
        {
            ShowViewModel<HomeViewModel>();
        }

        public ICommand GoToStep1
        {
            get
            {
                _goToStep1 = _goToStep1 ?? new MvxCommand(goStep1);
                return _goToStep1;
            }
        }

        /// <summary>
        /// Step one is opened the same way as step two, carrying the resume and extended flags with
        /// IsReloaded 1.
        /// </summary>
        private async void goStep1()
        {
            if (Settings.IsStepOneCompleted)
            {
                this.isReloaded = true;
            }

            ShowViewModel<RequesNewLeaveViewModel>(new NavigationData(){IsResume = this.isResume ? 1 : 0, IsReloaded = 1, IsExtended = this.IsExtended  ? 1 : 0 });

        }


        public bool CheckDisability
        {
            get { return _chkDisability; }
            set
            {
                _chkDisability = value; RaisePropertyChanged(() => CheckDisability);
            }
        }

        public bool ChkWorkInjury
        {
            get { return _chkWorkInjury; }
            set
            {
                _chkWorkInjury = value; RaisePropertyChanged(() => ChkWorkInjury);
            }
        }

        public string RelatedQI
        {
            get { return _relatedQI; }
            set
            {
                _relatedQI = value; RaisePropertyChanged(() => RelatedQI);
            }
        }

        public string ReasonDesc
        {
            get { return _reasonDesc; }
            set
            {
                _reasonDesc = value; RaisePropertyChanged(() => ReasonDesc);
            }
        }


        public string EDCDate
        {
            // The default DateTime formatted by getData shows as "1/1/0001", so that text is
            // returned as "" to display an unset date as blank; ReqBegDate and ReqEndDate do the
            // same.
            get { return _eDCDate == "1/1/0001" ? "" : _eDCDate; }
            set
            {
                _eDCDate = value; RaisePropertyChanged(() => EDCDate);
            }
        }

        public string SelectedPolicy
        {
            get { return _selectedPolicy; }
            set
            {
                _selectedPolicy = value; RaisePropertyChanged(() => SelectedPolicy);
            }
        }

        public string ReferenceId
        {
            get { return _referenceId; }
            set
            {
                _referenceId = value; RaisePropertyChanged(() => ReferenceId);
            }
        }

        public string g_WIR_EE_Comment
        {
            get { return _g_WIR_EE_Comment; }
            set
            {
                _g_WIR_EE_Comment = value; RaisePropertyChanged(() => g_WIR_EE_Comment);
            }
        }

        public string DurationType
        {
            get { return _DurationType; }
            set
            {
                _DurationType = value;
                RaisePropertyChanged(() => DurationType);
            }
        }

        public string WSType
        {
            get { return _WSType; }
            set
            {
                _WSType = value;
                RaisePropertyChanged(() => WSType);
            }
        }

        public string WSType_Desc
        {
            get { return _WSType_Desc; }
            set
            {
                _WSType_Desc = value;
                RaisePropertyChanged(() => WSType_Desc);
            }
        }

        public string ReqBegDate
        {
            get { return _reqBegDate == "1/1/0001" ? "" : _reqBegDate; }
            set
            {
                _reqBegDate = value;
                RaisePropertyChanged(() => ReqBegDate);
            }
        }

        public string ReqEndDate
        {
            get { return _reqEndDate == "1/1/0001" ? "" : _reqEndDate; }

            set
            {
                _reqEndDate = value;
                RaisePropertyChanged(() => ReqEndDate);
            }
        }

        public string PayCodeId
        {
            get { return _payCodeId; }
            set
            {
                _payCodeId = value; RaisePropertyChanged(() => PayCodeId);
            }
        }

        public string IsContinuous
        {
            get { return _isContinuous; }
            set
            {
                _isContinuous = value; RaisePropertyChanged(() => IsContinuous);
            }
        }

        public string IsUnknownLeave
        {
            get { return _isUnknownLeave; }
            set
            {
                _isUnknownLeave = value; RaisePropertyChanged(() => IsUnknownLeave);
            }
        }

        public string IsPregnant
        {
            get { return _isPregnant; }
            set
            {
                _isPregnant = value; RaisePropertyChanged(() => IsPregnant);
            }
        }

        /// <summary>
        /// The getter works the value out from the two dates and ignores _nbDays, unless a date is
        /// unset (before the draft loads, or an intermittent request): then it gives _nbDays. The
        /// difference is not inclusive: begin 1/1 to end 1/5 gives "4".
        /// </summary>
        public string Nbdays
        {
            
            get
            {
                // Because ReqBegDate and ReqEndDate return "" for an unset date, the stored count
                // from getData is used whenever either date is missing.
                if (String.IsNullOrEmpty(ReqBegDate) || String.IsNullOrEmpty(ReqEndDate))
                    return _nbDays;
                DateTime dt_reqbegdate = DateTime.Parse(ReqBegDate);
                 return (DateTime.Parse(ReqEndDate) - dt_reqbegdate).TotalDays.ToString();
            }
            set
            {
                _nbDays = value; RaisePropertyChanged(() => Nbdays);
            }
        }

        public bool AdtnlInfoChangeFlag
        {
            get { return _adtnlInfoChangeFlag; }
            set
            {
                _adtnlInfoChangeFlag = value; RaisePropertyChanged(() => AdtnlInfoChangeFlag);
            }
        }

        public string H_Address1
        {
            get { return _H_Address1; }
            set
            {
                _H_Address1 = value; RaisePropertyChanged(() => H_Address1);
            }
        }


        public string H_Address2
        {
            get { return _H_Address2; }
            set
            {
                _H_Address2 = value; RaisePropertyChanged(() => H_Address2);
            }
        }

        public string H_City
        {
            get { return _H_City; }
            set
            {
                _H_City = value; RaisePropertyChanged(() => H_City);
            }
        }

        public string H_State
        {

            get { return _H_State; }
            set
            {
                _H_State = value; RaisePropertyChanged(() => H_State);
            }
        }

        public string H_Zip
        {
            get { return _H_Zip; }
            set
            {
                _H_Zip = value; RaisePropertyChanged(() => H_Zip);
            }
        }

        public string H_Email1
        {
            get { return _H_Email1; }
            set
            {
                _H_Email1 = value; RaisePropertyChanged(() => H_Email1);
            }
        }

        public string H_Email2
        {
            get { return _H_Email2; }
            set
            {
                _H_Email2 = value; RaisePropertyChanged(() => H_Email2);
            }
        }

        public string H_Phone
        {
            get { return _H_Phone; }
            set
            {
                _H_Phone = value; RaisePropertyChanged(() => H_Phone);
            }
        }

        public string LeaveRelateToText
        {
            get { return _LeaveRelateToText; }
            set
            {
                _LeaveRelateToText = value; RaisePropertyChanged(() => LeaveRelateToText);
            }
        }

        public string Comment
        {
            get { return _Comment; }
            set
            {
                _Comment = value; RaisePropertyChanged(() => Comment);
            }
        }

        public string ChangeAddress
        {
            get { return _ChangeAddress; }
            set
            {
                _ChangeAddress = value; RaisePropertyChanged(() => ChangeAddress);
            }
        }

        /// <summary>
        /// Setting this also rewrites IsExtendedMode, so true gives "true" and false gives "false"
        /// for views bound to the string.
        /// </summary>
        public bool IsExtended
        {
            get { return isExtended; }
            set
            {
                isExtended = value;
                this.IsExtendedMode = isExtended ? "true" : "false";
                RaisePropertyChanged(() => IsExtended);
            }
        }
        public string IsExtendedMode
        {
            get { return isExtendedMode; }
            set
            {
                isExtendedMode = value;
                RaisePropertyChanged(() => IsExtendedMode);
            }
        }

        /// <summary>
        /// Filled from employee info; DoSaveLeave sends it as confirmation address 1 only while
        /// ChkSupervisorEmail is ticked.
        /// </summary>
        public string txtSupervisorEmail
        {
            get { return _txtSupervisorEmail; }
            set
            {
                _txtSupervisorEmail = value; RaisePropertyChanged(() => txtSupervisorEmail);
            }
        }

        /// <summary>
        /// Set true only when the employee record has no supervisor email; nothing here sets it
        /// back to false.
        /// </summary>
        public bool hideTxtSupervisorEmail
        {
            get { return _hideTxtSupervisorEmail; }

            set
            {
                _hideTxtSupervisorEmail = value; RaisePropertyChanged(() => hideTxtSupervisorEmail);
            }
        }

        public bool ChkSupervisorEmail
        {
            get { return _ChkSupervisorEmail; }
            set
            {
                _ChkSupervisorEmail = value; RaisePropertyChanged(() => ChkSupervisorEmail);
            }
        }

        /// <summary>
        /// Sent as confirmation address 3 only while ChkHREmail is ticked and the text is
        /// non-empty.
        /// </summary>
        public string txtHRRepEmail
        {
            get { return _txtHRRepEmail; }
            set
            {
                _txtHRRepEmail = value; RaisePropertyChanged(() => txtHRRepEmail);
            }
        }

        public bool hideTxtHREmail
        {
            get { return _hideTxtHREmail; }

            set
            {
                _hideTxtHREmail = value; RaisePropertyChanged(() => hideTxtHREmail);
            }
        }

        public bool ChkHREmail
        {
            get { return _ChkHREmail; }
            set
            {
                _ChkHREmail = value; RaisePropertyChanged(() => ChkHREmail);
            }
        }

        /// <summary>
        /// Sent as confirmation address 4 only while ChkOtherContactEmail is ticked and the text is
        /// non-empty.
        /// </summary>
        public string txtOtherContactEmail
        {
            get { return _txtOtherContactEmail; }
            set
            {
                _txtOtherContactEmail = value; RaisePropertyChanged(() => txtOtherContactEmail);
            }
        }

        public bool hideTxtOtherContactEmail
        {
            get { return _hideTxtOtherContactEmail; }

            set
            {
                _hideTxtOtherContactEmail = value; RaisePropertyChanged(() => hideTxtOtherContactEmail);
            }
        }

        public bool ChkOtherContactEmail
        {
            get { return _ChkOtherContactEmail; }
            set
            {
                _ChkOtherContactEmail = value; RaisePropertyChanged(() => ChkOtherContactEmail);
            }
        }

        /// <summary>
        /// Free-text, comma-separated addresses typed by the user; every part must pass
        /// IsValidEmail or the save is refused, and the whole string is sent as confirmation
        /// address 2.
        /// </summary>
        public string txtOtherEmail
        {
            get { return _txtOtherEmail; }
            set
            {
                _txtOtherEmail = value; RaisePropertyChanged(() => txtOtherEmail);
            }
        }
    }

}

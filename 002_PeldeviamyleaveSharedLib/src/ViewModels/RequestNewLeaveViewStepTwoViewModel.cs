/*
 * Second step of the leave request: duration, dates, pay type and work schedule. Initialize reads
 * the navigation flags and fills labels, switches and choices from the dynamic settings through
 * Step2. It then loads the draft that step 1 stored under the session's authentication id, shows
 * it again through getData when coming back, and fetches the schedules in GetWorkSchedule.
 * Settings.CurrentLeaveRequest is the draft shared with the other steps and the other-schedule
 * screen. Next checks the input, writes it into that draft, copies the fourteen daily hours into
 * per-day properties, stores the draft under the same key and opens step three.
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
using Peldevia.myleave.SharedLib.Functions;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Services;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    /// <summary>
    /// Step 2 of the leave request: duration and dates.
    /// </summary>
    public class RequestNewLeaveViewStepTwoViewModel : BaseViewModel
    {
        readonly IService _httpService;
        IMvxPeldeviaToastService toastService;
        /// <summary>
        /// Taken from the navigation data in Initialize and handed on unchanged, as 0 or 1, to the
        /// steps this one opens.
        /// </summary>
        bool isReloaded, isResume, isExtended;
        /// <summary>
        /// Starts empty and stays empty while offline, so lookups in Next then find no schedule id.
        /// </summary>
        List<LkupWorkSchedule> MainWorkSchedule = new List<LkupWorkSchedule>();
        BaseWorkSchedule EmployeeWorkSchedule;
        string _durationType, _reqBegDate, _reqEndDate, _intermitDate, _reqDurationHour, _reqDurationMinute, _payType, _workSchedule;
        string[] _listOfWorkSchedule;
        bool _isContinuousLeave, _isIntermittentLeave;
        MvxCommand _nextCommand, _addDayCommand, _workScheduleOtherCommand, _cancelCommand, _goToStep1, _goToStep3;

        public RequestNewLeaveViewStepTwoViewModel(IService HttpService, IConnectivity DeviceConnectivity, IDeviceInfo deviceInfo, IMvxPeldeviaToastService ToastService)
            : base(HttpService, DeviceConnectivity, deviceInfo)
        {
            // A fresh draft stands until the stored one is loaded; getData replaces it only when a
            // stored draft exists.
            Settings.CurrentLeaveRequest = new LeaveRequestItem();
            _httpService = HttpService;
            toastService = ToastService;
            ListIntermittentDays = new ObservableCollection<IntermittentSingleDay>();
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // Without parameters every flag reads 0, so this is a new, not extended, request.
            var _MyParameters = (NavigationData)_parameters ?? new NavigationData();
            isReloaded = _MyParameters.IsReloaded == 1;
            isResume = _MyParameters.IsReloaded == 1;
            isExtended = _MyParameters.IsExtended == 1;
            // The labels and switches of this step come in an add-new and an extend set of the
            // dynamic settings; only the enabled kinds of duration are offered.
            PageTitle = (string)Step2("LABEL");
            Description = (string)Step2("DESC");
            PayTypeLabel = (string)Step2("PAYTYPELABEL");
            IsPayTypeEnabled = (bool)Step2("PAYTYPE_ENABLED");
            IsWorkScheduleEnabled = (bool)Step2("WORKSCHEDULEENABLED");
            // Only kinds whose switch is on are offered, in this order. For example, with
            // CONTINUOUS and DATEUNKNOWN enabled and INTERMITTENT off, the list holds the
            // continuous and unknown labels. The switch names have "_ENABLED" and the label names
            // "LABEL" with no underscore.
            ListOfDurationType = new[] { "CONTINUOUS", "INTERMITTENT", "DATEUNKNOWN" }.Where(x => (bool)Step2(x + "_ENABLED")).Select(x => (string)Step2(x + "LABEL")).ToArray();
            // Going through the DurationType setter also sets the two leave flags; an empty list
            // gives null and both flags false.
            DurationType = ListOfDurationType.FirstOrDefault();
            ListOfPayType = PayCodes.Keys.ToArray();

            // The schedule is fetched once the draft is in place, so that it lands in the draft.
            BlobCache.LocalMachine.GetObject<LeaveRequestItem>(Settings.oSession.Session.AuthenticationID + "_LeaveRequest").Catch(Observable.Return<LeaveRequestItem>(null)).Subscribe(x => { getData(x); GetWorkSchedule(); });
        }

        /// <summary>
        /// Reads a dynamic setting by reflection; with isExtended false, Step2("LABEL") reads
        /// ADDNEW_2_LABEL. A name with no such property makes GetProperty return null and GetValue
        /// throw, and callers cast the value, so each property must be a string or bool as used.
        /// </summary>
        object Step2(string name) => typeof(DynamicSettings).GetProperty((isExtended ? "EXTEND_2_" : "ADDNEW_2_") + name).GetValue(Settings.dynamicSettings);

        /// <summary>
        /// Built anew on each read. Keys are the pay-type choices and values the ids that Next
        /// stores as strings in PayCodeId1.
        /// </summary>
        Dictionary<string, int> PayCodes => new Dictionary<string, int>
        {
            { "No Pay", Settings.staticSettings.LU_PAYCODE_NOPAY },
            { "Vacation", Settings.staticSettings.LU_PAYCODE_VACATION },
            { "Sick", Settings.staticSettings.LU_PAYCODE_SICK },
            { "PTO", Settings.staticSettings.LU_PAYCODE_PTO }
        };

        /// <summary>
        /// Takes the draft step 1 stored; when coming back to a completed step, its values are
        /// shown again.
        /// </summary>
        void getData(LeaveRequestItem Items)
        {
            if (Items == null)
                return;
            Settings.CurrentLeaveRequest = Items;
            // The stored draft is always adopted, but its values reach the screen only on a reload
            // after step two was completed.
            if (!isReloaded || !Settings.IsStepTwoCompleted)
                return;
            // Continuous wins over unknown dates, and anything else is intermittent.
            DurationType = (string)Step2(Items.IsContinuous ? "CONTINUOUSLABEL" : Items.isUnknownLeave ? "DATEUNKNOWNLABEL" : "INTERMITTENTLABEL");
            if (Items.IsContinuous)
            {
                ReqBegDate = Items.ReqBegDate.ToShortDateString();
                ReqEndDate = Items.ReqEndDate.ToShortDateString();
            }
            // Days are appended to the list, which starts empty in the constructor.
            foreach (var day in Items.aSelDates)
                ListIntermittentDays.Add(day);
            ReqDurationHour = Items.ReqDurationHour.ToString();
            ReqDurationMinute = Items.ReqDurationMinute.ToString();
            // Reverse lookup: a PayCodeId1 equal to one id's string gives that key; no match gives
            // the default pair, whose Key is null.
            PayType = PayCodes.FirstOrDefault(x => x.Value.ToString() == Items.PayCodeId1).Key;
        }

        /// <summary>
        /// The employer's kinds of work schedule and the employee's own two weeks of hours. The
        /// employee's schedule is chosen unless the draft already names one.
        /// </summary>
        async void GetWorkSchedule()
        {
            // Offline, nothing is fetched and the lists and loading flag are left as they are.
            if (!IsNetWorkAvailable())
                return;
            Isloading = true;
            // The session's Ee_Er_XrefId must be a numeric string, or int.Parse throws.
            var _EeErXrefId = int.Parse(Settings.oSession.Session.Ee_Er_XrefId);
            MainWorkSchedule = await _httpService.GetEmployerWorkSchedule(Settings.oSession.Session.UsersId, _EeErXrefId);
            EmployeeWorkSchedule = await _httpService.GetEmployeeWorkSchedule(Settings.oSession.Session.UsersId, _EeErXrefId);
            CheckSessionExpiration();
            // The employee's two weeks fill the draft only when it holds fewer than 14 hours, so a
            // full set already in the draft is kept.
            if (EmployeeWorkSchedule != null && Settings.CurrentLeaveRequest.BiweeklySchedule.Count < 14)
                Settings.CurrentLeaveRequest.BiweeklySchedule = EmployeeWorkSchedule.Week1.Concat(EmployeeWorkSchedule.Week2).ToList();
            ListOfWorkSchedule = MainWorkSchedule.Select(x => x.Description).ToArray();
            // On a reload, the description stored in the draft wins. Otherwise the employer
            // schedule whose id matches the employee's is chosen, or null when none matches or the
            // employee schedule is missing.
            WorkSchedule = (isReloaded ? Settings.CurrentLeaveRequest.WorkScheduleTypeDesc : null) ?? MainWorkSchedule.FirstOrDefault(x => x.WorkScheduleId == EmployeeWorkSchedule?.WorkScheduleId)?.Description;
            Isloading = false;
        }

        /// <summary>
        /// The command is created on first read and reused after that.
        /// </summary>
        public ICommand NextCommand => _nextCommand = _nextCommand ?? new MvxCommand(Next);

        async void Next()
        {
            // A failed parse leaves default(DateTime), which the check below treats as no date
            // picked.
            DateTime.TryParse(ReqBegDate, out var _BegDate);
            DateTime.TryParse(ReqEndDate, out var _EndDate);
            // Only continuous leave needs dates and only intermittent leave needs days; unknown
            // dates passes both checks.
            if (IsContinuousLeave && (_BegDate == default(DateTime) || _EndDate == default(DateTime)))
            {
                toastService.DisplayError("Please select the begin and end dates of your leave.");
                return;
            }
            if (IsIntermittentLeave && ListIntermittentDays.Count == 0)
            {
                toastService.DisplayError("Please add the days of your leave.");
                return;
            }

            var _Request = Settings.CurrentLeaveRequest;
            _Request.IsContinuous = IsContinuousLeave;
            // Neither flag set means the unknown-dates kind.
            _Request.isUnknownLeave = !IsContinuousLeave && !IsIntermittentLeave;
            _Request.DurationType = IsContinuousLeave ? Constant.CONTINUOUS : Constant.INTERMITTENT;
            _Request.aSelDates = IsIntermittentLeave ? ListIntermittentDays.ToList() : new List<IntermittentSingleDay>();
            // Intermittent days run from the first day to the last one.
            _Request.ReqBegDate = IsContinuousLeave ? _BegDate : _Request.aSelDates.Select(x => x.RequestStartDay).DefaultIfEmpty().Min();
            _Request.ReqEndDate = IsContinuousLeave ? _EndDate : _Request.aSelDates.Select(x => x.RequestEndDay).DefaultIfEmpty().Max();
            // Hours and minutes are kept only for intermittent leave; text that does not parse
            // gives 0.
            _Request.ReqDurationHour = IsIntermittentLeave && int.TryParse(ReqDurationHour, out var _Hours) ? _Hours : 0;
            _Request.ReqDurationMinute = IsIntermittentLeave && int.TryParse(ReqDurationMinute, out var _Minutes) ? _Minutes : 0;
            // PayType comes from ListOfPayType, which holds the PayCodes keys, so the indexer
            // finds it.
            _Request.PayCodeId1 = PayType != null && IsPayTypeEnabled ? PayCodes[PayType].ToString() : "";
            // A description with no matching schedule, or an empty list, stores "".
            _Request.WorkScheduleType = MainWorkSchedule.FirstOrDefault(x => x.Description == WorkSchedule)?.WorkScheduleId.ToString() ?? "";
            _Request.WorkScheduleTypeDesc = WorkSchedule ?? "";
            // Any schedule but "Other" works the employee's own hours; "Other" keeps the hours
            // typed on the other-schedule screen. Day i of the two weeks starts on a Sunday.
            if (WorkSchedule != "Other" && EmployeeWorkSchedule != null)
                _Request.BiweeklySchedule = EmployeeWorkSchedule.Week1.Concat(EmployeeWorkSchedule.Week2).ToList();
            // For example, i = 8 gives week 8/7+1 = 2 and (DayOfWeek)1 = Monday, cut to "Mon", so
            // the hours go to g_WIR_W2_Mon. A list shorter than 14 fills only its first days.
            for (int i = 0; i < 14 && i < _Request.BiweeklySchedule.Count; i++)
                typeof(LeaveRequestItem).GetProperty("g_WIR_W" + (i / 7 + 1) + "_" + ((DayOfWeek)(i % 7)).ToString().Substring(0, 3)).SetValue(_Request, _Request.BiweeklySchedule[i]);

            // The flag is set before the draft is stored, so a later reload of this step shows the
            // stored values again.
            Settings.IsStepTwoCompleted = true;
            await BlobCache.LocalMachine.InsertObject(Settings.oSession.Session.AuthenticationID + "_LeaveRequest", _Request);

            ShowViewModel<RequestNewViewLeaveStepThreeViewModel>(new NavigationData { IsResume = isResume ? 1 : 0, IsReloaded = isReloaded ? 1 : 0, IsExtended = isExtended ? 1 : 0 });
        }

        public ICommand AddDayCommand => _addDayCommand = _addDayCommand ?? new MvxCommand(AddDay);

        /// <summary>
        /// Adds the picked day with the hours and minutes typed.
        /// </summary>
        void AddDay()
        {
            // A failed parse leaves 0.
            int.TryParse(ReqDurationHour, out var _Hours);
            int.TryParse(ReqDurationMinute, out var _Minutes);
            // Needs a date that parses and a total above zero: 0 h 30 min gives 30 and passes,
            // while 0 h 0 min is refused.
            if (!DateTime.TryParse(IntermitDate, out var _Day) || _Hours * 60 + _Minutes <= 0)
            {
                toastService.DisplayError("Please select a day and the time you will be away.");
                return;
            }
            // Index is the count before adding, so days are numbered 0, 1, 2 in the order added; 7
            // h 30 min gives the text "7.30hrs".
            ListIntermittentDays.Add(new IntermittentSingleDay { RequestStartDay = _Day, RequestEndDay = _Day, DurationHours = _Hours, SelectedMinutes = _Minutes, TimeAsString = _Hours + "." + _Minutes + "hrs", Index = ListIntermittentDays.Count });
            // Only the date is cleared; hours and minutes stay for the next day.
            IntermitDate = "";
        }

        public ICommand WorkScheduleOtherCommand => _workScheduleOtherCommand = _workScheduleOtherCommand ?? new MvxCommand(() =>
        {
            // Set before opening the screen, so Next keeps the hours that the other-schedule
            // screen writes into the draft.
            WorkSchedule = "Other";
            ShowViewModel<WorkScheduleOtherViewModel<ViewModelSimpleParameter>>();
        });

        // As step 3's cancel: the step flags are cleared and Home is shown.
        public ICommand CancelCommand => _cancelCommand = _cancelCommand ?? new MvxCommand(() =>
        {
            Settings.IsStepOneCompleted = false;
            Settings.IsStepTwoCompleted = false;
            Settings.IsStepThreeCompleted = false;
            ShowViewModel<RootViewModel>();
        });

        /// <summary>
        /// Always passes IsReloaded 1, whatever this step was opened with.
        /// </summary>
        public ICommand GoToStep1 => _goToStep1 = _goToStep1 ?? new MvxCommand(() => ShowViewModel<RequesNewLeaveViewModel>(new NavigationData { IsResume = isResume ? 1 : 0, IsReloaded = 1, IsExtended = isExtended ? 1 : 0 }));

        public ICommand GoToStep3 => _goToStep3 = _goToStep3 ?? new MvxCommand(() =>
        {
            // Step three can be reached only once it has been completed; otherwise the command
            // does nothing.
            if (Settings.IsStepThreeCompleted)
                ShowViewModel<RequestNewViewLeaveStepThreeViewModel>(new NavigationData { IsResume = isResume ? 1 : 0, IsReloaded = 1, IsExtended = isExtended ? 1 : 0 });
        });

        public string Description { get; set; }
        public string PayTypeLabel { get; set; }
        public bool IsPayTypeEnabled { get; set; }
        public bool IsWorkScheduleEnabled { get; set; }
        public string[] ListOfDurationType { get; set; }
        public string[] ListOfPayType { get; set; }
        public ObservableCollection<IntermittentSingleDay> ListIntermittentDays { get; set; }

        /// <summary>
        /// One of the duration labels: continuous shows the begin and end dates, intermittent the
        /// days, and unknown dates neither.
        /// </summary>
        public string DurationType
        {
            get { return _durationType; }
            set
            {
                _durationType = value;
                RaisePropertyChanged(() => DurationType);
                // A label that matches neither, such as the unknown-dates one, leaves both flags
                // false.
                IsContinuousLeave = value != null && value == (string)Step2("CONTINUOUSLABEL");
                IsIntermittentLeave = value != null && value == (string)Step2("INTERMITTENTLABEL");
            }
        }

        /// <summary>
        /// SetProperty raises the change notice only when the value actually differs.
        /// </summary>
        public bool IsContinuousLeave { get => _isContinuousLeave; set => SetProperty(ref _isContinuousLeave, value); }
        public bool IsIntermittentLeave { get => _isIntermittentLeave; set => SetProperty(ref _isIntermittentLeave, value); }
        public string ReqBegDate { get => _reqBegDate; set => SetProperty(ref _reqBegDate, value); }
        public string ReqEndDate { get => _reqEndDate; set => SetProperty(ref _reqEndDate, value); }
        public string IntermitDate { get => _intermitDate; set => SetProperty(ref _intermitDate, value); }
        public string ReqDurationHour { get => _reqDurationHour; set => SetProperty(ref _reqDurationHour, value); }
        public string ReqDurationMinute { get => _reqDurationMinute; set => SetProperty(ref _reqDurationMinute, value); }
        public string PayType { get => _payType; set => SetProperty(ref _payType, value); }
        public string[] ListOfWorkSchedule { get => _listOfWorkSchedule; set => SetProperty(ref _listOfWorkSchedule, value); }
        public string WorkSchedule { get => _workSchedule; set => SetProperty(ref _workSchedule, value); }
    }
}

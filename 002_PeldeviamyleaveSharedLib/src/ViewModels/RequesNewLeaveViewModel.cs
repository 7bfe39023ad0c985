/*
 * Drives the first step of a multi-step leave request. It fetches the policy, reason and relation
 * lists, puts a cached draft back into the form when the step is reopened, checks the user's
 * choices, and saves them before moving to step two. Settings.CurrentLeaveRequest is the shared
 * draft: the constructor replaces it, getData swaps in the cached copy, Next fills it and Cancel
 * resets it. The draft is cached in Akavache's LocalMachine store under the user's
 * AuthenticationID plus "_LeaveRequest". Start begins a chain of fetches: policies, then reasons,
 * then relations, each started only after the previous list came back non-empty.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Reactive.Linq;
using Peldevia.myleave.SharedLib.Models;
using MvvmCross.Commands;
using System.Windows.Input;
using Cheesebaron.MvxPlugins.Connectivity;
using Cheesebaron.MvxPlugins.DeviceInfo;
using Peldevia.myleave.SharedLib.Services;
using Akavache;
using System.Collections.Generic;
using MvvmCross.Plugin.Validation;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    public class RequesNewLeaveViewModel : BaseViewModel
    {
        #region Local Variables
        /// <summary>
        /// Service that the three list fetches call; it is kept here as well as passed to the base
        /// constructor.
        /// </summary>
        readonly IService _httpService;
        /// <summary>
        /// Shows the attribute validation errors and the selection errors raised in Next.
        /// </summary>
        IMvxPeldeviaToastService toastService;
        /// <summary>
        /// Checks this view model's attributes, such as Required on LeaveIsFor, when Next runs.
        /// </summary>
        IValidator validator;
        /// <summary>
        /// Set in Initialize from the navigation data. When true, getData and the reason and
        /// relation fetches put saved values back into the form, and Next passes the flag on to
        /// step two.
        /// </summary>
        bool isReloaded = false;
        /// <summary>
        /// Taken from the same IsReloaded value as isReloaded and only passed on to the later
        /// steps.
        /// </summary>
        bool isResume = false;
        #endregion

        #region Event
        public event EventHandler UpdateViewClientHandler;

        private MvxCommand _MenuButtonSelectedCommand;
        public event EventHandler MenuButtonSelected;

        public ICommand MenuSelectedCommand
        {
            get
            {
                // The command is built on first read and then reused; it raises MenuButtonSelected
                // only when a handler is attached.
                _MenuButtonSelectedCommand = _MenuButtonSelectedCommand ?? new MvxCommand(delegate ()
                {
                    if (MenuButtonSelected != null)
                        MenuButtonSelected(this, EventArgs.Empty);
                });

                return _MenuButtonSelectedCommand;
            }
        }
        #endregion

        #region  Life Cycle      
        public RequesNewLeaveViewModel(IService HttpService, IConnectivity DeviceConnectivity, IDeviceInfo deviceInfo, IValidator Validator, IMvxPeldeviaToastService ToastService)
            : base(HttpService, DeviceConnectivity, deviceInfo)
        {
            // Every new instance starts from an empty draft, which LoadSavedValue may later
            // replace with the cached one.
            Settings.CurrentLeaveRequest = new LeaveRequestItem();

            _httpService = HttpService;
             toastService = ToastService;
             validator = Validator;
            // Empty arrays and lists give bindings and the lookups in Next non-null values before
            // any fetch returns.
            ListOfLeaveReason = new string[0];
            ListOfReasonRelation = new string[0];
            ListOfLeaveRelation = new string[0];
            MainReasonRelation = new List<ResponseLeaveReasonRelation>();
            MainLeaveReason = new List<ResponseLeaveReason>();
            MainLeaveIsFor = new List<ResponseLeaveRelation>();

            Isloading = false;
            // The SelectedLeaveFor setter ignores this first assignment and only turns
            // SelectionActive on, so later picker values reach LeaveIsFor.
            SelectedLeaveFor = "";
            // Stays empty until Initialize sets IsExtended, whose setter writes "true" or "false"
            // here.
            IsExtendedMode = "";         

        }
        public override async Task Initialize()
        {
            await base.Initialize();

            // Without navigation parameters a new NavigationData is used, so the flags come from
            // its default values.
            var _MyParameters = (NavigationData)_parameters ?? new NavigationData();
            isReloaded = _MyParameters.IsReloaded == 1;
            IsExtended = _MyParameters.IsExtended == 1;
            isResume = _MyParameters.IsReloaded == 1;

            // Not awaited: the cached draft arrives through a subscription and may land after
            // Start has begun fetching lists.
            LoadSavedValue();
        }

        // The policies load once the screen exists, so what their answer opens (Login, when the
        // session has expired) comes over it.
        public override void Start()
        {
            base.Start();
            GetReasonRelation();
        }
        #endregion

        #region MethodsForStoredValues



        /// <summary>
        /// Reads the draft cached for the signed-in user. A missing entry or a read error arrives
        /// through the second callback, which passes null, so getData keeps the empty draft.
        /// </summary>
        async void LoadSavedValue()
        {
            try
            {
                BlobCache.LocalMachine.GetObject<LeaveRequestItem>(Settings.oSession.Session.AuthenticationID + "_LeaveRequest").Subscribe(x => getData(x), ex => getData(null));
            }
            catch (KeyNotFoundException)
            {
            }
        }
        int _reasonId { get; set; }
        int _relationId { get; set; }

        string _reasonIdDesc { get; set; }
        string _relationIdDesc { get; set; }


        /// <summary>
        /// Makes the cached draft the shared request. Only when the step was reopened (isReloaded)
        /// does it copy the draft's stored fields back into the bound properties. With null it
        /// returns at once and leaves the current draft as it is.
        /// </summary>
        async void getData(LeaveRequestItem Items)
        {
            if (Items == null)
                return;
            Settings.CurrentLeaveRequest = Items;


            int reasonId = -1;
            int relationId = -1;

            if (isReloaded)
            {
                Isloading = true;
                if (!string.IsNullOrEmpty(Settings.CurrentLeaveRequest.SelectedPolicy))
                {
                    // reasonId and relationId are filled by TranslateReasonRelation but are not read
                    // again in this method. The form is restored from the stored fields below.
                    TranslateReasonRelation(Settings.CurrentLeaveRequest.SelectedPolicy, ref reasonId, ref relationId);

                }
               
                // A stored ReferenceID of 0 shows as an empty box, which is the same value Next
                // writes when the box is left empty.
                ReferenceId = Settings.CurrentLeaveRequest.ReferenceID == 0 ? "" : Settings.CurrentLeaveRequest.ReferenceID.ToString();
                // The checkbox properties carry the marker strings "DISABILITY" and "WORKINJURY",
                // or empty text when unchecked; Next and TranslateRelatedQ compare against the
                // same text.
                CheckDisability = Settings.CurrentLeaveRequest.IsDisability ? "DISABILITY" : "";
                ChkWorkInjury = Settings.CurrentLeaveRequest.IsWorkInjury ? "WORKINJURY" : "";
                ReasonDesc = Settings.CurrentLeaveRequest.ReasonDesc;
                // Short date in the current culture. A date left empty is saved by Next as new
                // DateTime(); under a month/day/year culture it prints "1/1/0001", which the
                // EDCDate getter turns back into an empty string.
                EDCDate = Settings.CurrentLeaveRequest.EDCDate.ToString("d");
                g_WIR_EE_Comment = Settings.CurrentLeaveRequest.Comment;
                LeaveIsFor = Settings.CurrentLeaveRequest.SelectedPolicy;
                // Set only here, after every restored field is in place.
                TriggerReload = "true";
                Isloading = false;
            }

            return;
        }

        #endregion

        #region Commands    

        private MvxCommand _NextCommand;

        public ICommand NextCommand
        {
            get
            {
                _NextCommand = _NextCommand ?? new MvxCommand(Next);
                return _NextCommand;
            }
        }

        /// <summary>
        /// Runs the step-one checks in order: attribute validation, then the policy or the Other
        /// reason and relation, then the reference ID. It stops at the first failure and shows a
        /// toast. Only when all checks pass is the draft completed, cached and step two opened.
        /// </summary>
        async void Next()
        {
           
                var validationErrors = validator.Validate(this);
                if (!validationErrors.IsValid)
                {
                    toastService.DisplayErrors(validationErrors);
                    Isloading = false;
                    return;
                }

                // Any choice other than "Other" must be a description from MainReasonRelation. If
                // no entry matches (the policies did not load), a toast asks for a policy.
                if (LeaveIsFor != "Other")
                {

                    var _ItemCheck = MainReasonRelation.Where(x => x.Description.ToString() == LeaveIsFor).FirstOrDefault();
                    if (_ItemCheck == null)
                    {
                        var errors = new List<KeyValuePair<string, string>>();
                        errors.Add(new KeyValuePair<string, string>("Policy Required", "Please select a leave Policy."));
                        toastService.DisplayErrors(errors);
                        return;
                    }
                    // The reason, relation and account type ids all come from the matched policy
                    // entry.
                    Settings.CurrentLeaveRequest.CertReasonId = _ItemCheck.ReasonId;
                    Settings.CurrentLeaveRequest.CertRelationId = _ItemCheck.RelationId;
                    Settings.CurrentLeaveRequest.AccountTypeId = _ItemCheck.AccountTypeId;
                    Settings.CurrentLeaveRequest.SelectedPolicy = _ItemCheck.Description;
                }
                else
                {
                    // The Other path needs two picks, a reason from MainLeaveReason and a relation
                    // from MainLeaveIsFor, each matched by its description text.
                    var _ItemCheck = MainLeaveReason.FirstOrDefault(x => x.Description.ToString() == LeaveForOTher);
                    var _ItemRelationCheck = MainLeaveIsFor.FirstOrDefault(x => x.Description.ToString() == RelationLeave);
                    if (_ItemCheck != null)
                    {
                        Settings.CurrentLeaveRequest.CertReasonId = _ItemCheck.ReasonId;
                        Settings.CurrentLeaveRequest.SelectedPolicy = "Other";
                    }
                    else
                    {
                        var errors = new List<KeyValuePair<string, string>>();
                        errors.Add(new KeyValuePair<string, string>("Reason Required", "Please select reason for leave."));
                        toastService.DisplayErrors(errors);
                        return;
                    }

                    // The reason is checked first. If the relation check then fails, CertReasonId
                    // and SelectedPolicy are already set on the in-memory draft, but nothing is
                    // cached.
                    if (_ItemRelationCheck != null)
                    {
                        Settings.CurrentLeaveRequest.CertRelationId = _ItemRelationCheck.RelationId;
                    }
                    else
                    {
                        var errors = new List<KeyValuePair<string, string>>();
                        errors.Add(new KeyValuePair<string, string>("Relation Required", "Please select relation for leave."));
                        toastService.DisplayErrors(errors);
                        return;
                    }
                    // The same account type that GetReasonRelation gives its Other entry.
                    Settings.CurrentLeaveRequest.AccountTypeId = 31;
                }

                // Session values identify the employee link, employer and user on every saved
                // draft.
                Settings.CurrentLeaveRequest.EeErXrefId = Settings.oSession.Session.Ee_Er_XrefId;
                Settings.CurrentLeaveRequest.ErId = Settings.oSession.Session.Sub_ErId;
                // Chosen from the IsExtendedMode text that the IsExtended setter keeps as "true"
                // or "false"; any other text, including the constructor's empty string, selects
                // the second value.
                Settings.CurrentLeaveRequest.hdMode = isExtendedMode == "true" ? 55556 : 55555;
                Settings.CurrentLeaveRequest.UserId = Settings.oSession.Session.UsersId;

                // Examples: an empty box stores 0, "123" stores 123, and "12a" stops with the
                // toast below.
                if (string.IsNullOrEmpty(ReferenceId))
                {

                    Settings.CurrentLeaveRequest.ReferenceID = 0;
                }
                else if (Int32.TryParse(ReferenceId, out var referenceId))
                {
                    Settings.CurrentLeaveRequest.ReferenceID = referenceId;
                }
                else
                {
                    // Non-numeric text or a value outside the int range is not a reference ID.
                    var errors = new List<KeyValuePair<string, string>>();
                    errors.Add(new KeyValuePair<string, string>("Reference Required", "Please enter a valid Leave Reference ID."));
                    toastService.DisplayErrors(errors);
                    return;
                }
                // Checkbox state becomes a boolean by comparison with the marker strings; anything
                // else, including null, gives false.
                Settings.CurrentLeaveRequest.IsDisability = CheckDisability == "DISABILITY";
                Settings.CurrentLeaveRequest.IsWorkInjury = ChkWorkInjury == "WORKINJURY";
                // Null or empty text fields are saved as empty strings.
                Settings.CurrentLeaveRequest.ReasonDesc = !string.IsNullOrEmpty(ReasonDesc) ? ReasonDesc : "";
                Settings.CurrentLeaveRequest.CertRelatedQId = TranslateRelatedQ(CheckDisability, ChkWorkInjury);
                // An empty date is stored as new DateTime(); any other text is parsed with the
                // current culture.
                Settings.CurrentLeaveRequest.EDCDate = string.IsNullOrEmpty(EDCDate) ? new DateTime() : DateTime.Parse(EDCDate);
                Settings.CurrentLeaveRequest.Comment = !string.IsNullOrEmpty(g_WIR_EE_Comment) ? g_WIR_EE_Comment : "";
                // The draft is saved under the same per-user key that LoadSavedValue reads and
                // Cancel invalidates. The save is awaited before navigating, so step two can read
                // it back.
                await BlobCache.LocalMachine.InsertObject(Settings.oSession.Session.AuthenticationID + "_LeaveRequest", Settings.CurrentLeaveRequest);

                // Step two gets the current flags, so a first pass sends IsReloaded 0 while a
                // reopened step sends 1.
                ShowViewModel<RequestNewLeaveViewStepTwoViewModel>(new NavigationData { IsResume = isResume ? 1 : 0, IsReloaded = isReloaded ? 1 : 0, IsExtended = isExtended ? 1 : 0 });
        }

        /// <summary>
        /// Maps the two checkbox markers to one related-question id. Both checked gives
        /// DISABILITY_WC, disability only gives DISABILITY, work injury only gives WC, and neither
        /// keeps NOTRELATED. The three conditions exclude each other, so at most one of them
        /// overrides the default.
        /// </summary>
        int TranslateRelatedQ(string chkDisability, string chkWorkInjury)
        {
            var Identifier = Settings.staticSettings.LU_FMLA_RELATED_QUESTION_NOTRELATED;

            if (chkDisability == "DISABILITY" && chkWorkInjury == "WORKINJURY")
                Identifier = Settings.staticSettings.LU_FMLA_RELATED_QUESTION_DISABILITY_WC;
            if (chkDisability == "DISABILITY" && chkWorkInjury != "WORKINJURY")
                Identifier = Settings.staticSettings.LU_FMLA_RELATED_QUESTION_DISABILITY;
            if (chkDisability != "DISABILITY" && chkWorkInjury == "WORKINJURY")
                Identifier = Settings.staticSettings.LU_FMLA_RELATED_QUESTION_WC;

            return Identifier;
        }
        /// <summary>
        /// Reads a policy key of the form relation id, underscore, reason id, and writes both ids
        /// for the six known pairs; any other key sets both to 0. A key of "0" leaves the ref
        /// values untouched, so in getData they stay -1. For example, if LU_FMLA_RELATION_SELF were
        /// 1 and LU_FMLA_REASON_SHC were 2, "1_2" would give ReasonId 2 and RelationId 1.
        /// </summary>
        void TranslateReasonRelation(string ChoiceSelectedPolicy, ref int ReasonId, ref int RelationId)
        {
            if (ChoiceSelectedPolicy != "0")
            {
                if (ChoiceSelectedPolicy == Settings.staticSettings.LU_FMLA_RELATION_SELF.ToString() + "_" + Settings.staticSettings.LU_FMLA_REASON_SHC.ToString())
                {
                    ReasonId = Settings.staticSettings.LU_FMLA_REASON_SHC;
                    RelationId = Settings.staticSettings.LU_FMLA_RELATION_SELF;
                }
                else if (ChoiceSelectedPolicy == Settings.staticSettings.LU_FMLA_RELATION_SELF.ToString() + "_" + Settings.staticSettings.LU_FMLA_REASON_PREGNANCY.ToString())
                {
                    ReasonId = Settings.staticSettings.LU_FMLA_REASON_PREGNANCY;
                    RelationId = Settings.staticSettings.LU_FMLA_RELATION_SELF;
                }
                else if (ChoiceSelectedPolicy == Settings.staticSettings.LU_FMLA_RELATION_NEWBORN.ToString() + "_" + Settings.staticSettings.LU_FMLA_REASON_NEWBORN.ToString())
                {
                    ReasonId = Settings.staticSettings.LU_FMLA_REASON_NEWBORN;
                    RelationId = Settings.staticSettings.LU_FMLA_RELATION_NEWBORN;
                }
                else if (ChoiceSelectedPolicy == Settings.staticSettings.LU_FMLA_RELATION_SPOUSE.ToString() + "_" + Settings.staticSettings.LU_FMLA_REASON_SHC.ToString())
                {
                    ReasonId = Settings.staticSettings.LU_FMLA_REASON_SHC;
                    RelationId = Settings.staticSettings.LU_FMLA_RELATION_SPOUSE;
                }
                else if (ChoiceSelectedPolicy == Settings.staticSettings.LU_FMLA_RELATION_CHILDLT18.ToString() + "_" + Settings.staticSettings.LU_FMLA_REASON_SHC.ToString())
                {
                    ReasonId = Settings.staticSettings.LU_FMLA_REASON_SHC;
                    RelationId = Settings.staticSettings.LU_FMLA_RELATION_CHILDLT18;
                }
                else if (ChoiceSelectedPolicy == Settings.staticSettings.LU_FMLA_RELATION_PARENT.ToString() + "_" + Settings.staticSettings.LU_FMLA_REASON_SHC.ToString())
                {
                    ReasonId = Settings.staticSettings.LU_FMLA_REASON_SHC;
                    RelationId = Settings.staticSettings.LU_FMLA_RELATION_PARENT;
                }
                else
                {
                    ReasonId = 0;
                    RelationId = 0;
                }

            }
        }

        private MvxCommand _cancelCommand;

        public ICommand CancelCommand
        {
            get
            {
                _cancelCommand = _cancelCommand ?? new MvxCommand(Cancel);
                return _cancelCommand;
            }
        }
        /// <summary>
        /// Clears the three step flags, removes the cached draft and starts a new one, then returns
        /// to RootViewModel. The removal is awaited first, so a later LoadSavedValue for this user
        /// finds no entry and getData gets null.
        /// </summary>
        async void Cancel()
        {
            Settings.IsStepOneCompleted = false;
            Settings.IsStepTwoCompleted = false;
            Settings.IsStepThreeCompleted = false;
            await Akavache.BlobCache.LocalMachine.Invalidate(Settings.oSession.Session.AuthenticationID + "_LeaveRequest");
            Settings.CurrentLeaveRequest = new LeaveRequestItem();

            ShowViewModel<RootViewModel>();
        }

        private MvxCommand _goToStep2;

        public ICommand GoToStep2
        {
            get
            {
                _goToStep2 = _goToStep2 ?? new MvxCommand(goStep2);
                return _goToStep2;
            }
        }

        /// <summary>
        /// Opens step two only when its completed flag is set, and always passes IsReloaded 1,
        /// unlike Next, which passes the current isReloaded.
        /// </summary>
        async void goStep2()
        {
            if (Settings.IsStepTwoCompleted)
                ShowViewModel<RequestNewLeaveViewStepTwoViewModel>(new NavigationData { IsResume = isResume ? 1 : 0, IsReloaded = 1, IsExtended = isExtended ? 1 : 0 });
        }

        private MvxCommand _goToStep3;

        public ICommand GoToStep3
        {
            get
            {
                _goToStep3 = _goToStep3 ?? new MvxCommand(goStep3);
                return _goToStep3;
            }
        }

        /// <summary>
        /// Same rule for step three, guarded by IsStepThreeCompleted.
        /// </summary>
        async void goStep3()
        {
            if (Settings.IsStepThreeCompleted)
                ShowViewModel<RequestNewViewLeaveStepThreeViewModel>(new NavigationData { IsResume = isResume ? 1 : 0, IsReloaded = 1, IsExtended = isExtended ? 1 : 0 });
        }

        private MvxCommand _leaveRelationCmd;
        public IMvxCommand LeaveRelationCmd
        {
            get
            {
                _leaveRelationCmd = _leaveRelationCmd ?? new MvxCommand(GetLeaveRelation);

                return _leaveRelationCmd;
            }
        }

        /// <summary>
        /// Last link of the fetch chain that Start begins. With no network it returns before
        /// showing the loading state. An empty answer leaves ListOfLeaveRelation and MainLeaveIsFor
        /// as they were; Isloading is cleared in both cases once the call returns.
        /// </summary>
        async void GetLeaveRelation()
        {
            var _RequestLeaveRelation = new RequestLeaveRelation();

            if (!IsNetWorkAvailable())
                return;
            Isloading = true;

            var Result = _httpService.GetLeaveRelation(_RequestLeaveRelation);

            var _List = await Result;
            if (Result.IsCompleted)
            {
                CheckSessionExpiration();
                if (_List.Count > 0)
                {
                    MainLeaveIsFor = _List;
                    // The descriptions are copied in order, so index i of the picker list matches
                    // MainLeaveIsFor[i].
                    ListOfLeaveRelation = new string[_List.Count];
                    var descriptions = _List.Select(x => x.Description).ToArray();
                    for (int i = 0; i < ListOfLeaveRelation.Length; i++)
                    {
                        ListOfLeaveRelation[i] = descriptions[i];
                    }
                    // When the step is reopened, the relation id saved on the draft is turned back
                    // into its description, if the fetched list contains that id.
                    if (isReloaded)
                    {
                        var RelationId = Settings.CurrentLeaveRequest.CertRelationId;
                        var _ItemCheck = MainLeaveIsFor.FirstOrDefault(x => x.RelationId == RelationId);
                        if (_ItemCheck != null)
                            RelationLeave = _ItemCheck.Description;
                    }
                    // Raised after the elements are copied in, so a binding reads the filled
                    // array.
                    RaisePropertyChanged("ListOfLeaveRelation");
                }
                Isloading = false;
            }
        }

        private string[] _listOfLeaveRelation;

        public string[] ListOfLeaveRelation
        {
            get { return _listOfLeaveRelation; }
            set
            {
                RaisePropertyChanged(() => ListOfLeaveRelation);
                _listOfLeaveRelation = value;
            }
        }

        /// <summary>
        /// Backs the Other relation lookup in Next and the restore above.
        /// </summary>
        public List<ResponseLeaveRelation> MainLeaveIsFor { get; set; }


        private MvxCommand _leaveForOtherCmd;
        public IMvxCommand LeaveForOtherCmd
        {
            get
            {
                _leaveForOtherCmd = _leaveForOtherCmd ?? new MvxCommand(GetReasonRelation);

                return _leaveForOtherCmd;
            }
        }

        /// <summary>
        /// This method is called from Start() without being awaited, so the lists fill in
        /// later. Any exception thrown after the first await is lost, because the method is async
        /// void.
        /// </summary>
        async void GetReasonRelation()
        {
            // The request carries the session's employee link, parsed as an int, and the user id.
            var _RequestLeaveReasonRelation = new RequestLeaveReasonRelation();
            _RequestLeaveReasonRelation.Ee_Er_XrefId = int.Parse(Settings.oSession.Session.Ee_Er_XrefId);
            _RequestLeaveReasonRelation.UserId = Settings.oSession.Session.UsersId;

            if (!IsNetWorkAvailable())
                return;

            Isloading = true;
            var Result = _httpService.GetLeaveReasonRelation(_RequestLeaveReasonRelation);

            var _List = await Result;
            if (Result.IsCompleted)
            {

                // Runs after every call that completes, whether or not the list is empty.
                CheckSessionExpiration();
                Isloading = false;
                // With an empty answer the chain stops here: reasons and relations are not fetched
                // and their lists stay empty.
                if (_List.Count > 0)
                {
                    MainReasonRelation = _List;
                    string[] descriptions = _List.Select(x => x.Description).ToArray();

                    // One slot more than the response, for the trailing "Other" entry. Three
                    // policies give an array of four: indices 0 to 2 come from the response and
                    // index 3 is "Other".
                    ListOfReasonRelation = new string[_List.Count + 1];
                    for (int i = 0; i < ListOfReasonRelation.Length - 1; i++)
                    {
                        ListOfReasonRelation[i] = descriptions[i];
                    }

                    // Only its Description is used. It is not added to MainReasonRelation, which
                    // is why Next handles "Other" through the reason and relation lists.
                    var _Other = new ResponseLeaveReasonRelation { Description = "Other", RelationId = 0, AccountTypeId = 31, ReasonId = 0 };

                    ListOfReasonRelation[ListOfReasonRelation.Length - 1] = _Other.Description;
                    RaisePropertyChanged("ListOfReasonRelation");

                    // Starts the next fetch without waiting for it; GetLeaveReason in turn starts
                    // GetLeaveRelation.
                    GetLeaveReason();

                    Isloading = false;
                }
            }
        }

        private string[] _listOfReasonRelation;

        public string[] ListOfReasonRelation
        {
            get { return _listOfReasonRelation; }
            set
            {
                RaisePropertyChanged(() => ListOfReasonRelation);
                _listOfReasonRelation = value;
            }
        }

        /// <summary>
        /// Looked up by description in Next to get the ids for a chosen policy.
        /// </summary>
        public List<ResponseLeaveReasonRelation> MainReasonRelation { get; set; }

        private MvxCommand _reasonLeaveCmd;
        public IMvxCommand ReasonLeaveCmd
        {
            get
            {
                _reasonLeaveCmd = _reasonLeaveCmd ?? new MvxCommand(GetLeaveReason);

                return _reasonLeaveCmd;
            }
        }
        /// <summary>
        /// Middle link of the chain, also bound to ReasonLeaveCmd. On a non-empty answer it fills
        /// the reason list, restores the saved reason when the step is reopened, then starts
        /// GetLeaveRelation.
        /// </summary>
        async void GetLeaveReason()
        {
            var _RequestLeaveReason = new RequestLeaveReason();

            if (!IsNetWorkAvailable())
                return;

            Isloading = true;
            var Result = _httpService.GetLeaveReason(_RequestLeaveReason);

            var _List = await Result;
            if (Result.IsCompleted)
            {
                CheckSessionExpiration();
                Isloading = false;
                if (_List.Count > 0)
                {
                    MainLeaveReason = _List;
                    string[] Reason = _List.Select(x => x.Description).ToArray();

                    ListOfLeaveReason = new string[_List.Count];
                    for (int i = 0; i < ListOfLeaveReason.Length; i++)
                    {
                        ListOfLeaveReason[i] = Reason[i];
                    }

                    // The restore uses CertReasonId from whatever draft
                    // Settings.CurrentLeaveRequest holds when the answer arrives.
                    if (isReloaded)
                    {
                        var ReasonId = Settings.CurrentLeaveRequest.CertReasonId;
                        var _ItemCheck = MainLeaveReason.FirstOrDefault(x => x.ReasonId == ReasonId);
                        if (_ItemCheck != null)
                            LeaveForOTher = _ItemCheck.Description;
                    }
                    RaisePropertyChanged("ListOfLeaveReason");

                    GetLeaveRelation();

                    Isloading = false;
                }
            }
        }

        private string[] _listOfLeaveReason;

        public string[] ListOfLeaveReason
        {
            get { return _listOfLeaveReason; }
            set
            {
                RaisePropertyChanged(() => ListOfLeaveReason);
                _listOfLeaveReason = value;
            }
        }

        /// <summary>
        /// Backs the Other reason lookup in Next.
        /// </summary>
        public List<ResponseLeaveReason> MainLeaveReason { get; set; }

        public Dictionary<int, string> DictionaryOfQuestion { get; set; }
        #endregion

        private string _chkDisability;
        public string CheckDisability
        {
            get => _chkDisability;
            set
            {
                _chkDisability = value;
                RaisePropertyChanged(() => CheckDisability);
            }
        }

        private string _chkWorkInjury;

        public string ChkWorkInjury
        {
            get { return _chkWorkInjury; }
            set
            {
                _chkWorkInjury = value;
                RaisePropertyChanged(() => ChkWorkInjury);
            }
        }

        private string _relatedQI;

        public string RelatedQI
        {
            get { return _relatedQI; }
            set
            {
                _relatedQI = value;
                RaisePropertyChanged(() => RelatedQI);
            }
        }
        private string _reasonDesc;

        public string ReasonDesc
        {
            get { return _reasonDesc; }
            set
            {
                _reasonDesc = value;
                RaisePropertyChanged(() => ReasonDesc);
            }
        }

        private string _eDCDate;

        public string EDCDate
        {
            get
            {
                // Hides "1/1/0001", the short-date text of a default DateTime under a
                // month/day/year culture, so an unset date shows as empty.
                return _eDCDate == "1/1/0001" ? "" : _eDCDate;
            }
            set
            {
                _eDCDate = value;
                RaisePropertyChanged(() => EDCDate);
            }
        }

        private string _selectedPolicy;

        public string SelectedPolicy
        {
            get { return _selectedPolicy; }
            set
            {
                _selectedPolicy = value;
                RaisePropertyChanged(() => SelectedPolicy);
            }
        }


        private string _referenceId;

        public string ReferenceId
        {
            get { return _referenceId; }
            set
            {
                _referenceId = value;
                RaisePropertyChanged(() => ReferenceId);
            }
        }

        private string _g_WIR_EE_Comment;

        public string g_WIR_EE_Comment
        {
            get { return _g_WIR_EE_Comment; }
            set
            {
                _g_WIR_EE_Comment = value;
                RaisePropertyChanged(() => g_WIR_EE_Comment);
            }
        }

        private string _leaveIsFor;
        /// <summary>
        /// The validator in Next reports this message when no policy text is set.
        /// </summary>
        [Required("Please select a leave Policy.")]
        public string LeaveIsFor
        {
            get { return _leaveIsFor; }
            set
            {
                _leaveIsFor = value;
                RaisePropertyChanged(() => LeaveIsFor);
            }
        }

        /// <summary>
        /// Public flag that lets the SelectedLeaveFor setter act; the constructor's first
        /// assignment turns it on.
        /// </summary>
        public bool SelectionActive = false;
        private string _selectedLeaveFor;
        /// <summary>
        /// When the flag is on, the value is stored and copied to LeaveIsFor, which Next validates
        /// and matches. Example: the constructor sets "", which is ignored and turns the flag on; a
        /// later pick of a policy sets both properties to that policy's text.
        /// </summary>
        public string SelectedLeaveFor
        {
            get { return _selectedLeaveFor; }
            set
            {
                if (SelectionActive)
                {
                    _selectedLeaveFor = value;
                    RaisePropertyChanged(() => SelectedLeaveFor);
                    LeaveIsFor = value;
                }
                SelectionActive = true;

            }
        }


        private bool isExtended;

        public bool IsExtended
        {
            get
            {
                return isExtended;
            }
            set
            {
                // IsExtendedMode is updated before isExtended, so both hold the new value by the
                // time the change event is raised.
                IsExtendedMode = value ? "true" : "false";
                isExtended = value;
                RaisePropertyChanged(() => IsExtended);
            }
        }

        private string isExtendedMode;

        public string IsExtendedMode
        {
            get
            {
                return isExtendedMode;
            }
            set
            {
                isExtendedMode = value;
                RaisePropertyChanged(() => IsExtendedMode);
            }
        }

        private string _LeaveForOTher;

        /// <summary>
        /// Reason picked for an Other request; Next matches it against MainLeaveReason.
        /// </summary>
        public string LeaveForOTher
        {
            get { return _LeaveForOTher; }
            set
            {
                _LeaveForOTher = value;
                RaisePropertyChanged(() => LeaveForOTher);
            }
        }

        private string _RelationLeave;

        /// <summary>
        /// Relation picked for an Other request; Next matches it against MainLeaveIsFor.
        /// </summary>
        public string RelationLeave
        {
            get { return _RelationLeave; }
            set
            {
                _RelationLeave = value;
                RaisePropertyChanged(() => RelationLeave);
            }
        }

        private string _triggerReload;

        public string TriggerReload
        {
            get { return _triggerReload; }
            set
            {
                _triggerReload = value;
                RaisePropertyChanged(() => TriggerReload);
            }
        }
    }

}

/*
 * Loads the signed-in user's leave history from the service and turns the flat rows it returns
 * into a list of claims, each holding its reviews, published as LeaveClaims for the view to bind.
 * RefreshData and RefreshSelectedCommand both start the load. The same load fills AllLeaveDates,
 * which the date-selection command reads later: it stores one review's dates in the in-memory blob
 * cache and opens the dates page with that review's ID. Other commands open detail or
 * leave-request pages, and string flags such as IsListHistoryEmpty and MenuChangeIndex pass
 * "true"/"false" state to the view.
 */
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Functions;
using Peldevia.myleave.SharedLib.ViewModels.Demo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Akavache;
using Cheesebaron.MvxPlugins.Connectivity;
using Cheesebaron.MvxPlugins.DeviceInfo;
using MvvmCross.Commands;
using System.Windows.Input;
using Peldevia.myleave.SharedLib.Services;
using Xamarin.Essentials;
using Peldevia.myleave.SharedLib.Helpers.Utils;

namespace Peldevia.myleave.SharedLib.ViewModels
{
	public class LeaveHistoryViewModel : BaseViewModel, IRemove
    {
        readonly IService _httpService;


        /// <summary>
        /// Backing field for LeaveItems; that property reads and writes it without raising change
        /// notification.
        /// </summary>
        ObservableCollection<InBoundItem> _leaveItems;
        public ObservableCollection<InBoundItem> ListBound { get; set; }
        public ObservableCollection<LeaveItem> LeaveHistoryItems { get; set; } // for by default, after request signleton
        public Dictionary<int?,List<LeaveItem>> GroupedLeave { get; set; } // for Grouped by HXLeaveClaim_LvClaimID
        public ObservableCollection<LeaveItemGroupedItem> LeaveClaims { get; set; } // for Grouped by HXLeaveClaim_LvClaimID
        /// <summary>
        /// Working collection that the load fills. After a load finishes, LeaveClaims refers to
        /// this same instance, so a later load's Clear also empties the list the view is showing
        /// until it is refilled.
        /// </summary>
        public ObservableCollection<LeaveItemGroupedItem> tmpLeaveClaims { get; set; } // for Grouped by HXLeaveClaim_LvClaimID
        /// <summary>
        /// Null until a load finishes with a response, so any code that reads it must run after
        /// LoadData_LeaveHistory has completed once.
        /// </summary>
        public Dictionary<int?,List<LeaveItem>> AllLeaveDates { get; set; }

        public event EventHandler UpdateViewClientHandler; // for handler


		public LeaveHistoryViewModel(
			IService HttpService
			, IConnectivity DeviceConnectivity
			, IDeviceInfo deviceInfo
			, IMvxPeldeviaToastService ToastService
            ) : base(HttpService, DeviceConnectivity, deviceInfo, ToastService)
		{

            _httpService = HttpService;
            LeaveItems = new ObservableCollection<InBoundItem>();
            LeaveHistoryItems = new ObservableCollection<LeaveItem>();
            LeaveClaims = new ObservableCollection<LeaveItemGroupedItem>();
            tmpLeaveClaims = new ObservableCollection<LeaveItemGroupedItem>();
            // "-1" means no context menu entry is chosen, and the SelectContextMenuIndex setter
            // does not change MenuChangeIndex for that value. MenuChangeIndex is therefore set to
            // "false" explicitly on the next line.
            SelectContextMenuIndex = "-1";
            MenuChangeIndex = "false";

            // Sets the Akavache application name before any cache is used; DoSelectdDate later
            // writes to BlobCache.InMemory.
            Akavache.BlobCache.ApplicationName = Settings.BlobCacheName;

            PageTitle = "MyLeave";

        }

        /// <summary>
        /// Swaps in a new empty collection and notifies the view, so the old list disappears at
        /// once. It then starts the load without awaiting it. The load catches its own exceptions,
        /// so nothing surfaces here.
        /// </summary>
        public override void RefreshData()
        {
            LeaveClaims = new ObservableCollection<LeaveItemGroupedItem>();
            this.RaisePropertyChanged(() => LeaveClaims);
            LoadData_LeaveHistory();
        }
		
        /// <summary>
        /// Builds the request from the session, awaits the service, and groups the rows by claim
        /// and then by review. Isloading goes false at the start and returns to true only when a
        /// response has been handled. An early return (no network or a null response) or an
        /// exception leaves it false and leaves LeaveClaims as it was.
        /// </summary>
        async Task LoadData_LeaveHistory()
        {
            IsListHistoryEmpty = "false";
            Isloading = false;

            try
            {
                LeaveHistoryRequest message = new LeaveHistoryRequest();
                message.UserId = Settings.oSession.Session.UsersId;
                message.m_EEXID = Settings.oSession.Session.UserEE_ER_XREF_ID;
                message.m_ErId = Settings.oSession.iERID;
                message.m_CfgClientId = Settings.oSession.Session.CfgClientId;
                message.m_bFilterClosedLvGroupers = false;
                message.m_bFilterClosedCancelledLvClaims = true;
                message.m_enFilterLeaveType = 0; //enLeaveType.All;
                message.m_bFilterCancelledLvDates = true;
                message.m_bFilterSpecificPeriod = true;
                // The window runs from 365 days before now to ten years after now, so past leave
                // older than a year is filtered out and future-dated leave stays in.
                message.m_dFilterSpecificPeriod_BeginDate = DateTime.Now.AddDays(-365);
                message.m_dFilterSpecificPeriod_EndDate = DateTime.Now.AddYears(10);
                message.LATESTLvClaimClosedDate = DateTime.Now.AddDays(-365);
                message.m_bFilterCancelledAdministrativeLvReview = true;
                message.m_bFilterCancelledDuplicateLvReview = true;

                // Checking the network before the call means that, when offline, the view keeps
                // whatever list it already had.
                if (!IsNetWorkAvailable())
                    return;

                var requestTask = _httpService.GetLeaveHistory(message);
                
                var response = await requestTask;                    

                // The clear runs only after the response arrives, so the bound list stays filled
                // while the request is in flight.
                tmpLeaveClaims.Clear();
		
                if (requestTask.IsCompleted)
                {
                    CheckSessionExpiration();
                    
                    if (response == null)
                        return;

                    // differentPortion between LeaveClaims and LeaveReviews
                    var Claims = response.GroupBy(x => x.HXLeaveClaim_LvClaimId);

                    // The key is the review that each row's date belongs to. DoSelectdDate later
                    // reads this dictionary to pass a review's dates to the dates page, so it must
                    // be set before any date can be tapped. Rows without a dates review ID (a review
                    // with no dates) have no dates to pass and are left out.
                    AllLeaveDates = response.Where(x => x.HXLeaveDates_LvReviewId != null).GroupBy(x => x.HXLeaveDates_LvReviewId).ToDictionary(g => g.Key, g => g.ToList());
                                  

                    // Maps each review ID to all of its rows. Each review's first row serves as
                    // the display item for that review inside its claim.
                    var Reviews = response.GroupBy(x => x.HXLeaveReview_LvReviewId).ToDictionary(g => g.Key, g => g.ToList());

                    // Every row of a claim carries the same claim fields, so the header is copied
                    // from the group's first row. The review begin and end dates and relation come
                    // from that first row too.
                    foreach (var Claim in Claims)
                    {
                        LeaveItemGroupedItem newItem = new LeaveItemGroupedItem();
                        newItem.HXLeaveClaim_LvClaimId = Claim.First().HXLeaveClaim_LvClaimId;
                        newItem.HXLeaveClaim_BeginDate = Claim.First().HXLeaveClaim_BeginDate;
                        newItem.HXLeaveClaim_EndDate = Claim.First().HXLeaveClaim_EndDate;
                        newItem.HXLeaveClaim_Description = Claim.First().HXLeaveClaim_Description;
                        newItem.HXLeaveClaim_Status = Claim.First().HXLeaveClaim_Status;
                        newItem.HXLeaveClaim_StatusDesc = Claim.First().HXLeaveClaim_StatusDesc;
                        newItem.HXLeaveClaim_StatusDate = Claim.First().HXLeaveClaim_StatusDate;
                        newItem.HXLeaveClaim_AccountTypeId = Claim.First().HXLeaveClaim_AccountTypeId;
                        newItem.HXLeaveClaim_ExternalClaimId = Claim.First().HXLeaveClaim_ExternalClaimId;
                        newItem.HXLeaveClaim_AllDatesAndReviewsCancelled = Claim.First().HXLeaveClaim_AllDatesAndReviewsCancelled;
                        newItem.HXLeaveClaim_AccountLongDescription = Claim.First().HXLeaveClaim_AccountLongDescription;
                        newItem.HXLeaveReview_RelationDesc = Claim.First().HXLeaveReview_RelationDesc;
                        newItem.HXLeaveReview_BeginDate = Claim.First().HXLeaveReview_BeginDate;
                        newItem.HXLeaveReview_EndDate = Claim.First().HXLeaveReview_EndDate;
                       
                        newItem.LVCLAIMCOUNT = Claim.First().LVCLAIMCOUNT;
                        newItem.Items = new List<LeaveItem>();
                        // Reverse flips the first-seen order of review IDs, and reviewNumber counts
                        // down from the total. A claim whose distinct review IDs appear as A, B, C
                        // is therefore walked C, B, A and labelled "Review #3", "#2", "#1". So the
                        // first review seen in the response gets #1 and the last seen gets the
                        // highest number.
                        var ReviewItems = Claim.Select(x => x.HXLeaveReview_LvReviewId).Distinct().Reverse();
                        int reviewNumber = ReviewItems.Count();
                        foreach (var review in ReviewItems)
                        {
                            // The review's first row is updated in place with its index label,
                            // duration description and date count before being added to the claim.
                            var Item = Reviews[review].First();
                            Item.ReviewIndex = "Review #" + reviewNumber.ToString();
                            reviewNumber--;

                            // getting detailed duration description in here
                            // let duration type 31 keep its own sub type description
                            // a review without a duration type takes the map's entry for 0
                            if (Item.HXLeaveReview_LvDurationTypeId == 31) {
                                Item.HXLeaveReview_LvDurationTypeIdDescription = Item.HXLeaveReview_LvDurationTypeIdDescription;
                            } else{
                                // The map is keyed by int, so a null duration type is looked up as
                                // 0. A type with no entry in the map makes the indexer throw, and
                                // the catch below then shows the error message.
                                Item.HXLeaveReview_LvDurationTypeIdDescription = Settings.DurationTypeMap[Item.HXLeaveReview_LvDurationTypeId ?? 0];
                            }

                            // Counts the response rows whose dates review ID equals this review.
                            // For example, a review with three date rows gets "3".
                            Item.CountOfDate = response.Where(x => x.HXLeaveDates_LvReviewId == review).Count().ToString();
                            newItem.Items.Add(Item);
                        }
                        tmpLeaveClaims.Add(newItem);
                    }
                    // Publishes the freshly filled collection and notifies the view, because
                    // assigning the property alone raises no event.
                    LeaveClaims = tmpLeaveClaims;
                    this.RaisePropertyChanged(() => LeaveClaims);

                    if (tmpLeaveClaims.Count > 0)
                    {
                        IsListHistoryEmpty = "false";
                    }
                    else
                    {
                        IsListHistoryEmpty = "true";
                    }

                    
                }

                // Marks the load as finished so the view can stop showing progress.
                Isloading = true;

            }
            catch (Exception e)
            {
                // Catches any failure from building the request, the service call or the grouping,
                // and shows one generic message for all of them.
                ShowErrorMessage("Please contact Admin or check your network", e);
            }
        }

        public ObservableCollection<InBoundItem> LeaveItems
        {
            get => _leaveItems;
            set => _leaveItems = value;
        }

        MvxCommand<object> _leaveItemSelectedCommand;
        /// <summary>
        /// The command is created on first read and cached, so every binding receives the same
        /// instance.
        /// </summary>
        public ICommand LeaveItemSelectedCommand =>
            _leaveItemSelectedCommand = _leaveItemSelectedCommand ??
                                        new MvxCommand<object>(DoSelectLeaveItem);

        /// <summary>
        /// InBoundItem entries are ignored. A LeaveItem opens the intermittent details page when
        /// its duration type equals Constant.INTERMITTENT, and the continuous details page
        /// otherwise. Any other argument does nothing.
        /// </summary>
        void DoSelectLeaveItem(object item)
        {
            if (item is InBoundItem)
            {
                return;
            }
            else if (item is LeaveItem)
            {
                var Item = (LeaveItem)item;

                if (Item.HXLeaveReview_LvDurationTypeId == Constant.INTERMITTENT)
                {
                    ShowViewModel<IntLeaveDetailsViewModel>(new NavigationDataLeaveItem { LeaveItem = Item });
                    return;
                }

                ShowViewModel<ContLeaveDetailsViewModel>(new NavigationDataLeaveItem { LeaveItem = Item });
                
            }
        }

		/// <summary>
		/// Fire an event
		/// </summary>
		public event EventHandler MenuButtonSelected;

		MvxCommand _MenuButtonSelectedCommand;
		/// <summary>
		/// The 'menu button selected' command.
		/// </summary>
		public ICommand MenuSelectedCommand =>
			_MenuButtonSelectedCommand = _MenuButtonSelectedCommand ??
										 new MvxCommand(() =>
				 {
					 // Raises the event only when it has subscribers, because invoking an
					 // unsubscribed event would throw.
					 if (MenuButtonSelected != null)
					 {
						 MenuButtonSelected(this, EventArgs.Empty);
					 }
				 });
		


		MvxCommand _RefreshSelectedCommand;
		public ICommand RefreshSelectedCommand =>
			_RefreshSelectedCommand = _RefreshSelectedCommand ??
										 new MvxCommand(() =>
										 {
                                            // Starts the load without awaiting it. Unlike
                                            // RefreshData, it does not reset LeaveClaims first, so
                                            // the current list stays until the Clear after the
                                            // response.
                                            LoadData_LeaveHistory();
										 });



        MvxCommand _ContextMenuSelection;
        public ICommand  ContextMenuSelection =>
            _ContextMenuSelection = _ContextMenuSelection ??
                                         new MvxCommand(() =>
                                             {
                                                 DoContextMenuRedirect();
                                             });

		// Getset for Index String
		string _SelectContextMenuIndex;
		/// <summary>
		/// Any value other than "-1" also sets MenuChangeIndex to "true". Setting "-1" leaves
		/// MenuChangeIndex unchanged rather than resetting it.
		/// </summary>
		public string SelectContextMenuIndex
		{
			get { return _SelectContextMenuIndex; }
			set
			{
                _SelectContextMenuIndex = value;
                RaisePropertyChanged(() => SelectContextMenuIndex);
				if (value != "-1") MenuChangeIndex = "true";
			}
		}


        // Getset for String Inbound Empty
        string _isListInboundEmpty;
        public string IsListIbound
        {
            get { return _isListInboundEmpty; }
            set
            {
                _isListInboundEmpty = value;
                RaisePropertyChanged(() => IsListIbound);
            }
        }

		// Getset for String report Empty
		string _isListHistoryEmpty;
		public string IsListHistoryEmpty
		{
			get { return _isListHistoryEmpty; }
			set
			{
				_isListHistoryEmpty = value;
				RaisePropertyChanged(() => IsListHistoryEmpty);
			}
		}


        MvxCommand<int> m_RemoveCommand;
        public ICommand RemoveCommand
        {
            get
            {
                return m_RemoveCommand ??
                    (m_RemoveCommand = new MvxCommand<int>((i) =>
                                                            {
                                                                // Removes the claim at the given position from the
                                                                // bound list only. An index outside the list throws
                                                                // ArgumentOutOfRangeException, and the next load
                                                                // brings the claim back.
                                                                LeaveClaims.RemoveAt(i);
                                                           }));
            }
        }


        int _selectedClaimID;
        public int SelectedClaimID
        {
            get
            {
                return _selectedClaimID;
            }
            set
            {
                _selectedClaimID = value;
                RaisePropertyChanged(()=> SelectedClaimID);
            }
        }


        MvxCommand<LeaveItemGroupedItem> _leaveClaimGroupSelected;
        public ICommand LeaveClaimGroupSelected =>
            _leaveClaimGroupSelected = _leaveClaimGroupSelected ??
                                        new MvxCommand<LeaveItemGroupedItem>(DoSelectdClaim);

        async void DoSelectdClaim(LeaveItemGroupedItem Item)
        {
            // Casting the nullable claim ID throws InvalidOperationException when the claim has no
            // ID. Setting the property notifies the view of the selected claim.
            SelectedClaimID = (int)Item.HXLeaveClaim_LvClaimId;
        }

        MvxCommand<LeaveItem> _leaveDateGroupSelected;
        public ICommand LeaveDateGroupSelected =>
            _leaveDateGroupSelected = _leaveDateGroupSelected ??
                                        new MvxCommand<LeaveItem>(DoSelectdDate);

        async void DoSelectdDate(LeaveItem Item)
        {
            // Returns when the review has no dates review ID or the grouping has no key for it.
            // That includes the case where no load has finished yet, because AllLeaveDates is then
            // null and the call throws instead.
            if (Item.HXLeaveDates_LvReviewId == null || !AllLeaveDates.ContainsKey(Item.HXLeaveDates_LvReviewId))
                return;

            // For a positive ID, the dates are cached under the ID's string and the page is opened
            // with that same string, so the page can read them back; for example, review 42 is
            // stored and opened as "42". An ID of zero or less opens the page with "-1" and caches
            // nothing.
            if (Item.HXLeaveDates_LvReviewId.Value > 0)
            {
                IEnumerable<LeaveItem> dates = AllLeaveDates[Item.HXLeaveDates_LvReviewId.Value];
                // Awaiting the insert ensures the dates are in the cache before the dates page is
                // shown and looks for them.
                await BlobCache.InMemory.InsertObject<IEnumerable<LeaveItem>>(Item.HXLeaveDates_LvReviewId.Value.ToString(), dates);

                if (dates.Count() >= 0)
                {
                    ShowViewModel<LeaveDatesViewModel>(new GenericNavigationData { ID = Item.HXLeaveDates_LvReviewId.Value.ToString() });
                }
            }
            else
            {
                ShowViewModel<LeaveDatesViewModel>(new GenericNavigationData { ID = "-1" });
            }

        }


        string _memuChangeIndex;
        /// <summary>
        /// Set to "true" by the SelectContextMenuIndex setter whenever a real entry is chosen, and
        /// to "false" in the constructor.
        /// </summary>
        public string MenuChangeIndex
        {
            get { return _memuChangeIndex; }
            set
            {
                _memuChangeIndex = value;
                RaisePropertyChanged(() => MenuChangeIndex);
            }
        }



        /// <summary>
        /// Entry "1" opens the request page with IsExtended set to 1 and the other flags set to 0.
        /// Entry "0" and every other value, including "-1", open it without navigation data.
        /// </summary>
        void DoContextMenuRedirect(){

            switch (SelectContextMenuIndex)
            {
                case "0":
                    ShowViewModel<RequesNewLeaveViewModel>();
                    return;
                case "1":
                    ShowViewModel<RequesNewLeaveViewModel>(new NavigationData { IsResume = 0, IsReloaded = 0, IsExtended = 1 });
                    return;
                default:
                    ShowViewModel<RequesNewLeaveViewModel>();
                    return;
            }

        }                

		public void ShowBrowse()
		{
			ShowViewModel<BrowseViewModel>();
		}

		public void ShowFriends()
		{
			ShowViewModel<FriendsViewModel>();
		}
		public void ShowProfile()
		{
			ShowViewModel<ProfileViewModel>();
		}

		/// <summary>
		/// Opens HomeViewModel, which serves as the inbound leave page.
		/// </summary>
		public void ShowLeaveInbound()
		{
			ShowViewModel<HomeViewModel>();
		}
	}
}

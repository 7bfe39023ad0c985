/*
 * Backs the home screen of a leave app. It fetches two lists from the HTTP service, the inbound
 * requests of the last 180 days and the leave history of the last year, and reshapes them into
 * bindable collections. RefreshData runs the inbound load and then the history load in sequence.
 * Both loads read the signed-in session from Settings, skip the request when no network is
 * reported, and toggle Isloading around the fetch. The history load groups rows into claim headers
 * with numbered reviews and keeps a per-review date index, AllLeaveDates, which the date-selection
 * command later hands to the dates screen through the in-memory blob cache. Commands route taps
 * and menu picks to other view models.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Akavache;
using System.Windows.Input;
using MvvmCross.Commands;
using Cheesebaron.MvxPlugins.Connectivity;
using Cheesebaron.MvxPlugins.DeviceInfo;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Functions;
using Peldevia.myleave.SharedLib.Services;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Reactive.Linq;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Peldevia.myleave.SharedLib.Helpers;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    public class HomeViewModel : BaseViewModel, IRemove
    {
        /// <summary>
        /// Collections are created before RefreshData so the loads always find them non-null;
        /// tmpLeaveClaims in particular is cleared at the start of every history load. Setting
        /// SelectContextMenuIndex to "-1" first leaves MenuChangeIndex untouched, and then
        /// MenuChangeIndex is set to "false" explicitly.
        /// </summary>
        public HomeViewModel(IService HttpService, IConnectivity DeviceConnectivity, IDeviceInfo deviceInfo, IMvxPeldeviaToastService ToastService): base(HttpService,DeviceConnectivity, deviceInfo, ToastService)
        {
            
            LeaveItems = new ObservableCollection<InBoundItem>();
            LeaveHistoryItems = new ObservableCollection<LeaveItem>();
            LeaveClaims = new ObservableCollection<LeaveItemGroupedItem>();
            tmpLeaveClaims = new  ObservableCollection<LeaveItemGroupedItem>();
            SelectContextMenuIndex = "-1";
            MenuChangeIndex = "false";

            BlobCache.ApplicationName = Settings.BlobCacheName;
            // RefreshData is async void, so the constructor resumes at its first await and sets
            // PageTitle while the loads are still in flight.
            RefreshData();
            PageTitle = "MyLeave";
        }

        /// <summary>
        /// Runs the loads one after the other: the history request is only sent after the inbound
        /// load has finished, including its error handling. Being async void, it cannot be awaited
        /// by callers; both loads catch their own exceptions.
        /// </summary>
        async public override void RefreshData()
        {
            await LoadData();
            await LoadData_LeaveHistory();
        }

        public ObservableCollection<Models.InBoundItem> ListBound { get; set; }
        public  ObservableCollection<Models.LeaveItem> LeaveHistoryItems { get; set; }

        public Dictionary<int?, List<LeaveItem>> GroupedLeave { get; set; }

        public  ObservableCollection<LeaveItemGroupedItem> LeaveClaims { get; set; }
        public ObservableCollection<LeaveItemGroupedItem> tmpLeaveClaims { get; set; }
        public Dictionary<int?,List<LeaveItem>>   AllLeaveDates { get; set; }


        /// <summary>
        /// Builds LeaveClaims with one LeaveItemGroupedItem per claim id, each holding one
        /// representative LeaveItem per review, numbered and given a date count. It also rebuilds
        /// AllLeaveDates. Each row of the flat list carries claim, review and date columns, so the
        /// same claim and review recur across rows.
        /// </summary>
        async Task LoadData_LeaveHistory()
        {


            // Hides the empty-history state while loading; if the network is down or the server
            // returns null, it stays "false".
            IsListHistoryEmpty = "false";
  

            Isloading = true;
            try
            {
                // The period sent spans from 365 days before to ten years after the current local
                // time.
                var request = new LeaveHistoryRequest
                {
                    UserId = Settings.oSession.Session.UsersId,
                    m_EEXID = Settings.oSession.Session.UserEE_ER_XREF_ID,
                    m_ErId = Settings.oSession.iERID,
                    m_CfgClientId = Settings.oSession.Session.CfgClientId,
                    m_bFilterClosedLvGroupers = false,
                    m_bFilterClosedCancelledLvClaims = true,
                    m_enFilterLeaveType = 0,  //--//No Enterprise Leave Type Filter
                    m_bFilterCancelledLvDates = true,
                    m_bFilterSpecificPeriod = true,
                    m_dFilterSpecificPeriod_BeginDate = DateTime.Now.AddDays(-365),
                    m_dFilterSpecificPeriod_EndDate = DateTime.Now.AddYears(10),
                    LATESTLvClaimClosedDate = DateTime.Now.AddDays(-365),
                    m_bFilterCancelledAdministrativeLvReview = true,
                    m_bFilterCancelledDuplicateLvReview = true

                };

                //if no Internet, don't proceed with http connection
                if (!IsNetWorkAvailable())
                {
                    // Returning here still reaches the Isloading reset in the finally.
                    return;
                }

                var serverdata = httpService.GetLeaveHistory(request);
                List<LeaveItem> historyItems = await serverdata;
                // After the first completed load LeaveClaims refers to this same collection, so
                // clearing here empties the bound list before new rows arrive; a null result then
                // leaves it empty.
                tmpLeaveClaims.Clear();
                // After the await returns normally the task has completed, so this block runs on
                // every successful fetch; a failed fetch throws into the catch instead.
                if (serverdata.IsCompleted)
                {
                    //check if session expired
                    this.CheckSessionExpiration();
                    if (historyItems == null)
                    {
                       
                        // A null list leaves the previous claims cleared.
                        return;
                    }




                    // GroupBy keeps the order in which claim ids first appear, so claims are
                    // listed in server order; rows with a null claim id form their own group.
                    var grouped = historyItems.GroupBy(x => x.HXLeaveClaim_LvClaimId);
                    // This is keyed by the date's review id. DoSelectdDate later looks up the
                    // dates for a tapped review here. Rows without one (a review with no dates)
                    // are left out.
                    Dictionary<int?, List<LeaveItem>> allLeaveDates = historyItems.Where(x => x.HXLeaveDates_LvReviewId != null).GroupBy(x => x.HXLeaveDates_LvReviewId)
                                       .ToDictionary(g => g.Key, g => g.ToList());
                    AllLeaveDates = allLeaveDates;


                



                    // Unlike the date index, this keys every row by its review id, and the loop
                    // below only looks up review ids taken from the same rows, so each lookup
                    // finds its key.
                    Dictionary<int?, List<LeaveItem>> allLeaveReview = historyItems.GroupBy(x => x.HXLeaveReview_LvReviewId)
                                       .ToDictionary(g => g.Key, g => g.ToList());




                    foreach (var entry in grouped)
                    {
                        // Header fields come from the first row of the group only, whatever the
                        // later rows of the same claim hold.
                        var itemLeaveHeader = new LeaveItemGroupedItem();
                        itemLeaveHeader.HXLeaveClaim_LvClaimId = entry.First().HXLeaveClaim_LvClaimId;
                        itemLeaveHeader.HXLeaveClaim_BeginDate = entry.First().HXLeaveClaim_BeginDate;
                        itemLeaveHeader.HXLeaveClaim_EndDate = entry.First().HXLeaveClaim_EndDate;
                        itemLeaveHeader.HXLeaveClaim_Description = entry.First().HXLeaveClaim_Description;
                        itemLeaveHeader.HXLeaveClaim_Status = entry.First().HXLeaveClaim_Status;
                        itemLeaveHeader.HXLeaveClaim_StatusDesc = entry.First().HXLeaveClaim_StatusDesc;
                        itemLeaveHeader.HXLeaveClaim_StatusDate = entry.First().HXLeaveClaim_StatusDate;
                        itemLeaveHeader.HXLeaveClaim_AccountTypeId = entry.First().HXLeaveClaim_AccountTypeId;
                        itemLeaveHeader.HXLeaveClaim_ExternalClaimId = entry.First().HXLeaveClaim_ExternalClaimId;
                        itemLeaveHeader.HXLeaveClaim_AllDatesAndReviewsCancelled = entry.First().HXLeaveClaim_AllDatesAndReviewsCancelled;
                        itemLeaveHeader.HXLeaveClaim_AccountLongDescription = entry.First().HXLeaveClaim_AccountLongDescription;
                        // The review fields on the header are those of the group's first row, so
                        // they describe one review even when the claim has several.
                        itemLeaveHeader.HXLeaveReview_RelationDesc = entry.First().HXLeaveReview_RelationDesc;
                        itemLeaveHeader.HXLeaveReview_BeginDate = entry.First().HXLeaveReview_BeginDate;
                        itemLeaveHeader.HXLeaveReview_EndDate = entry.First().HXLeaveReview_EndDate;
                        itemLeaveHeader.LVCLAIMCOUNT = entry.First().LVCLAIMCOUNT;




                        itemLeaveHeader.Items = new List<LeaveItem>();
                        // Distinct keeps first-appearance order, Reverse flips it, and index
                        // counts down from the total. For example, reviews seen as A, B, C are
                        // visited as C, B, A and labelled "Review #3", "Review #2", "Review #1",
                        // so the first review seen gets #1.
                        var ReviewsIds = entry.Select(x => x.HXLeaveReview_LvReviewId).Distinct().Reverse();
                        var index = ReviewsIds.Count();


                        foreach (var review in ReviewsIds)
                        {

                            // Takes the first row with this review id from the whole history, not
                            // only from this claim, and mutates that shared LeaveItem, so the same
                            // object also appears in AllLeaveDates when it has a date review id.
                            var item = allLeaveReview[review].First();
                            item.ReviewIndex = "Review #" + index.ToString();
                            index--;


                            // A null duration type id takes the map's entry for 0.
                            if (item.HXLeaveReview_LvDurationTypeId == 31)
                            {
                                // Duration type 31 keeps the description the row already carries;
                                // every other type is looked up in Settings.DurationTypeMap.
                                item.HXLeaveReview_LvDurationTypeIdDescription = item.HXLeaveReview_LvDurationTypeIdDescription;

                            }
                            else
                            {
                                item.HXLeaveReview_LvDurationTypeIdDescription = Settings.DurationTypeMap[item.HXLeaveReview_LvDurationTypeId ?? 0];
                            }

                            // Counts rows whose date review id equals this review; for example 4
                            // matching date rows give "4". The whole list is scanned once per
                            // review.
                            item.CountOfDate = Convert.ToString(historyItems.Where(x => x.HXLeaveDates_LvReviewId == review).Count());


                            itemLeaveHeader.Items.Add(item);
                        }




           

                        tmpLeaveClaims.Add(itemLeaveHeader);
                    }


                    // LeaveClaims is pointed at the working collection itself rather than a copy,
                    // and the change is announced by name because its auto-property setter raises
                    // nothing.
                    LeaveClaims = tmpLeaveClaims;
                    this.RaisePropertyChanged("LeaveClaims");
               

                    // Set only after a full rebuild; a failure partway through leaves the earlier
                    // value in place.
                    if (tmpLeaveClaims.Count > 0)
                        IsListHistoryEmpty = "false";
                    else
                        IsListHistoryEmpty = "true";
                   
                }

            }
            catch (Exception e)
            {
                // Failures here include one thrown by the awaited request; ShowErrorMessage
                // receives the exception along with the text.
                this.ShowErrorMessage("Please contact Admin or check your network", e);
            }
            finally
            {
                // Runs on every exit path, including the early returns, so the loading flag cannot
                // stay set.
                Isloading = false;
            }
        }


        /// <summary>
        /// Loads the inbound requests from the last 180 days and sorts them newest first. It fills
        /// the display-only fields on each item, then publishes the list as both LeaveItems and
        /// ListBound.
        /// </summary>
        async private Task LoadData()
        {

            IsListIbound = "false";

            
            // A fresh collection is built and swapped in at the end, so the bound list is not
            // changed item by item during the loop.
            ObservableCollection<InBoundItem> ListOfLeaveItems = new ObservableCollection<InBoundItem>();


            Isloading = true;
            try
            {
                var request = new RequestListInBoundItem

                {
                    hxv_dBegDate = DateTime.Now.AddDays(-180), //--//New Functionality - From date added (6 months back) for Inbound items.
                    hxv_Ee_Er_XrefId = Settings.oSession.Session.Ee_Er_XrefId,
                    UserId = Settings.oSession.Session.UsersId
                  
                };
                   
              

                //if no Internet, don't proceed with http connection
                if (!IsNetWorkAvailable())
                {
                    // An early return still reaches the Isloading reset in the finally.
                    return;
                }

                var serverdata = httpService.GetListInbounds(request);
                List<InBoundItem> list = await serverdata;

                // As in the history load, this block runs whenever the await returns without
                // throwing.
                if (serverdata.IsCompleted)
                        {

                            //check if session expired
                            this.CheckSessionExpiration();
                            if ( list == null )
                            {
                                Isloading = false;
                                return;
                            }




                    // A null DateTime? sorts below any date, so in descending order items without
                    // a begin date go last.
                    list = list.OrderByDescending(x => x.ReqBegDate).ToList();
                    foreach (var item in list)
                    {
                        // Account type 31 joins the type description and the relation description
                        // with " - "; other types show the type description alone.
                        if (item.AccountTypeId == 31)
                        {
                            item.LeaveTypeAndRelationship = item.AccountTypeDESC + " - " + item.CertRelationDESC;
                           
                            
                        }
                        else
                        {
                            item.LeaveTypeAndRelationship = item.AccountTypeDESC;
                        }

                        // The date range is shown if either end is set; a null date counts as
                        // unset and formats as empty text.
                        if ((item.ReqBegDate.GetValueOrDefault() !=default(DateTime))
                            || (item.ReqEndDate.GetValueOrDefault() != default(DateTime)))
                        {
                            // If only one end is set, that side of the text is empty; for example,
                            // a begin date alone gives the date followed by " - ".
                            item.CombineDate = item.ReqBegDate?.ToString("MM/dd/yy") + " - " + item.ReqEndDate?.ToString("MM/dd/yy");
                        }
                        else
                        {
                            item.CombineDate = "Date Unknown";
                        }

                        // The "n" format gives two decimals, so zero formats as "0.00", never "0".
                        // The check below is what actually blanks zero hours. For example, 8
                        // becomes "8.00 hours"; a null duration counts as 0.
                        item.HoursTimeText =  item.ReqDurationHours.GetValueOrDefault().ToString("n") == "0" ? "" : item.ReqDurationHours.GetValueOrDefault().ToString("n") ;
                        if(item.HoursTimeText != "0.00" && item.HoursTimeText != "")
                        {
                            item.HoursTimeText = item.HoursTimeText + " hours";
                        }
                        else
                        {
                            item.HoursTimeText = "";
                        }


                        ListOfLeaveItems.Add(item);

                                
                    }



                    // Clearing empties the collection LeaveItems held before. After an earlier
                    // load ListBound still points at that same collection, until both are replaced
                    // below.
                    LeaveItems.Clear();
                    LeaveItems = ListOfLeaveItems;
                    // Both properties now share one instance; only ListBound raises a change
                    // notification, so views bound to LeaveItems do not see the swap.
                    ListBound = ListOfLeaveItems;
                    this.RaisePropertyChanged("ListBound");
                         

                    if (ListBound.Count > 0)
                        IsListIbound = "false";
                    else
                        IsListIbound = "true";


                }
      
            }
            catch (Exception e)
            {
                this.ShowErrorMessage("Please contact Admin or check your network", e);
            }
            finally
            {
                Isloading = false;
            }
            
        }

        /// <summary>
        /// Registers the push token once. The flag is cleared before the request, so later calls do
        /// nothing until IsNewDeviceRegistration is set again. DeviceId comes from the device name,
        /// not from the token.
        /// </summary>
        public void RegisterDeviceId(string deviceToken, int deviceType)
        {

            //check new Device Flag
            if(Settings.IsNewDeviceRegistration)
            {

                Settings.IsNewDeviceRegistration = false;
            
                var aDevice = new PushDevice
                {
                    ActiveFlag = 1,
                    ApplicationId = 2002,
                    CreateDate = DateTime.Now,
                    DeviceType = deviceType,
                    DeviceId = DeviceInfo.Name,
                    UsersId = Settings.oSession.Session.UsersId,
                    Token = deviceToken
                };

                // RegisterDevice passes the record to the HTTP service without awaiting a result.
                this.RegisterDevice(aDevice);
            }
     

        }


        ObservableCollection<InBoundItem> _leaveItems;
        public ObservableCollection<InBoundItem> LeaveItems
        {
            get { return _leaveItems; }
            set { _leaveItems = value; }
        }

        public ICommand LeaveItemSelectedCommand
        {
            get
            {
                // The command is created on first read and cached, so every binding gets the same
                // instance; the other commands follow the same pattern.
                _leaveItemSelectedCommand = _leaveItemSelectedCommand ?? new MvxCommand<object>(DoSelectLeaveItem);
                return _leaveItemSelectedCommand;
            }
        }

        /// <summary>
        /// Inbound items are ignored. A history LeaveItem opens the intermittent details screen
        /// when its duration type equals Constant.INTERMITTENT, and the continuous one otherwise,
        /// including when the type id is null. Any other object does nothing.
        /// </summary>
        void DoSelectLeaveItem(object item)
        {
            if(item is InBoundItem)
            {
                return;
            }



            if (item is LeaveItem)
            {
                LeaveItem selectedLeaveItem = (LeaveItem)item;
                

                if (selectedLeaveItem.HXLeaveReview_LvDurationTypeId == Constant.INTERMITTENT) //-- Intermittent. ID = 12546
                {
                    this.ShowViewModel<IntLeaveDetailsViewModel>(new NavigationDataLeaveItem()
                    {
                        LeaveItem = selectedLeaveItem
                    });
                }
                else //Continuous
                {
                    this.ShowViewModel<ContLeaveDetailsViewModel>(new NavigationDataLeaveItem()
                    {
                        LeaveItem = selectedLeaveItem
                    });
                }


                return;
               
             
            }

        }



        /// <summary>
        /// Only "1" passes navigation data, marking the request as extended. "0", "2" and anything
        /// else, including "-1", open the new-request screen with no parameters.
        /// </summary>
        void DoContextMenuRedirect()
        {

            switch (SelectContextMenuIndex)
            {
                case "0":
                    this.ShowViewModel<RequesNewLeaveViewModel>();
                    break;
                case "1":
                    this.ShowViewModel<RequesNewLeaveViewModel>(new NavigationData { IsResume = 0, IsReloaded = 0, IsExtended = 1 });
                    break;
                case "2":
                    this.ShowViewModel<RequesNewLeaveViewModel>();
                    break;
                default:
                    this.ShowViewModel<RequesNewLeaveViewModel>();
                    break;
            }

        }     


        public event EventHandler MenuButtonSelected;

        public ICommand MenuSelectedCommand
        {
            get
            {
                // The handler is checked for null on each run, so the command is a no-op when
                // nothing has subscribed.
                _MenuButtonSelectedCommand = _MenuButtonSelectedCommand ?? new MvxCommand(() =>
                {
                    if (MenuButtonSelected != null) { MenuButtonSelected(this, EventArgs.Empty); }
                });
                return _MenuButtonSelectedCommand;

            }
        }


        public ICommand RefreshSelectedCommand
        {
            get
            {
                // Reloads only the inbound list, not the history. The task is not awaited, so the
                // command returns before the fetch ends; LoadData handles its own errors.
                _RefreshSelectedCommand = _RefreshSelectedCommand ?? new MvxCommand(() =>
                {
                    LoadData();
                });
                return _RefreshSelectedCommand;

            }
        }

        public ICommand ContextMenuSelection
        {
            get
            {
                _ContextMenuSelection = _ContextMenuSelection ?? new MvxCommand(() =>
                {
                    DoContextMenuRedirect();
                });
                return _ContextMenuSelection;

            }
        }

        /// <summary>
        /// Any value other than "-1" sets MenuChangeIndex to "true". Setting "-1" leaves
        /// MenuChangeIndex as it was, so it must be reset separately.
        /// </summary>
        public string SelectContextMenuIndex
        {
            get { return _SelectContextMenuIndex; }
            set
            {
                _SelectContextMenuIndex = value;
                RaisePropertyChanged(() => SelectContextMenuIndex);
                
                if (value != "-1")
                {
                    MenuChangeIndex = "true";
                }
            }
        }

        /// <summary>
        /// String flag: "true" when the last completed inbound load produced no items, "false"
        /// otherwise and while loading.
        /// </summary>
        public string IsListIbound
        {
            get { return _isListInboundEmpty; }
            set
            {
                _isListInboundEmpty = value;
                RaisePropertyChanged(() => IsListIbound);
            }
        }


        /// <summary>
        /// Uses the same "true"/"false" convention as IsListIbound, for the history list.
        /// </summary>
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
                // The index refers to LeaveClaims, which is also tmpLeaveClaims after a load, so
                // the removal shows in both. An index outside 0..Count-1 throws
                // ArgumentOutOfRangeException.
                return m_RemoveCommand ?? (m_RemoveCommand = new MvxCommand<int>(i =>
                {
                    LeaveClaims.RemoveAt(i);
                }));
            }
        }








        public ICommand LeaveDateGroupSelected
        {
            get
            {
                _leaveDateGroupSelected = _leaveDateGroupSelected ?? new MvxCommand<LeaveItem>(DoSelectdDate);
                return _leaveDateGroupSelected;
            }
        }


        /// <summary>
        /// Each call first replaces Settings.ObjectDateSelected with an empty collection. Items
        /// whose date review id is null or absent from AllLeaveDates do nothing more. A positive id
        /// stores that review's rows in BlobCache.InMemory under the id as a string and opens
        /// LeaveDatesViewModel with the same string as ID. A zero or negative id opens it with
        /// "-1".
        /// </summary>
        async private void DoSelectdDate(LeaveItem Item)
        {
            Settings.ObjectDateSelected = new ObservableCollection<LeaveItem>();
          
            if (Item.HXLeaveDates_LvReviewId != null && this.AllLeaveDates.ContainsKey(Item.HXLeaveDates_LvReviewId))
            {


                if (Item.HXLeaveDates_LvReviewId > 0)
                {
                    var foundItem = this.AllLeaveDates[Item.HXLeaveDates_LvReviewId];


                    // The insert is awaited, so the rows are in the cache before the navigation
                    // that names their key.
                    await BlobCache.InMemory.InsertObject(Item.HXLeaveDates_LvReviewId.Value.ToString(), foundItem);
                    // Lists in AllLeaveDates come from GroupBy groups, so each holds at least one
                    // row whenever its key exists.
                    if (foundItem.Count() > 0)
                    {
                        this.ShowViewModel<LeaveDatesViewModel>(new GenericNavigationData() { ID = Item.HXLeaveDates_LvReviewId.Value.ToString() });
                    }
                }
                else
                {

                    this.ShowViewModel<LeaveDatesViewModel>(new GenericNavigationData() { ID = "-1" });

                }

            }

        }

        string _memuChangeIndex;

        /// <summary>
        /// Set to "false" by the constructor and to "true" by any context-menu pick other than
        /// "-1"; only those two places in this class set it.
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

        string _selectHeaderItem;
        public string SelectHeadeItem
        {
            get { return _selectHeaderItem; }
            set
            {
                _selectHeaderItem = value;
                RaisePropertyChanged(() => SelectHeadeItem);
            }
        }

        public event EventHandler UpdateViewClientHandler;

       


        MvxCommand<object> _leaveItemSelectedCommand;
        MvxCommand _MenuButtonSelectedCommand;
        MvxCommand _RefreshSelectedCommand;
        MvxCommand _ContextMenuSelection;
        string _SelectContextMenuIndex;
        string _isListInboundEmpty;
        string _isListHistoryEmpty;
        MvxCommand<LeaveItem> _leaveDateGroupSelected;


        /// <summary>
        /// Opens screens from the Demo namespace without navigation data.
        /// </summary>
        public void ShowBrowse()
        {
            this.ShowViewModel<Demo.BrowseViewModel>();
        }

        public void ShowFriends()
        {
            this.ShowViewModel<Demo.FriendsViewModel>();
        }

        public void ShowProfile()
        {
            this.ShowViewModel<Demo.ProfileViewModel>();
        }


        /// <summary>
        /// Navigates to HomeViewModel again; a newly created instance runs its constructor, which
        /// starts both loads.
        /// </summary>
        public void	ShowLeaveInbound()
		{
			this.ShowViewModel<HomeViewModel>();
		}


        public void RegisterDevice(PushDevice device)
        {
            this.httpService.RegisterDevice(device);
        }

    }




}

/*
 * Loads the signed-in user's inbound leave requests for the past 180 days, formats each item's
 * display text, publishes the list through ListBound and flags whether it is empty. Each load
 * compares the fetched request ids with the ids that the previous load saved in the Akavache
 * LocalMachine cache. It exposes the difference as NewLeaveInbound and then saves the new id set
 * for the next load. Commands reload the list, open leave details or the leave dates screen, send
 * context menu choices to the new leave request screen and remove claims by index. The views bind
 * to string-valued flags such as "true", "false" and "-1".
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
using Xamarin.Essentials;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Functions;
using Peldevia.myleave.SharedLib.Services;
using Peldevia.myleave.SharedLib.ViewModels.Demo;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    public class LeaveInboundViewModel : BaseViewModel
    {
        #region Properties
        /// <summary>
        /// Service used for the inbound list request; the same instance is also passed to the base
        /// class.
        /// </summary>
        private readonly IService _httpService;

        public event EventHandler UpdateViewClientHandler;
        private ObservableCollection<InBoundItem> _leaveItems;
        private MvxCommand<object> _leaveItemSelectedCommand;
        private MvxCommand _MenuButtonSelectedCommand;
        private MvxCommand _RefreshSelectedCommand;
        private MvxCommand _ContextMenuSelection;

        /// <summary>
        /// Selected context menu entry as text; "-1" means nothing is chosen, and
        /// DoContextMenuRedirect reads the value.
        /// </summary>
        private string _SelectContextMenuIndex;
        // Inbound List Context Menu Selection
        public ObservableCollection<InBoundItem> ListBound { get; set; }

        /// <summary>
        /// Backs IsListIbound: "true" when the last load returned no items, "false" otherwise or
        /// while a load runs.
        /// </summary>
        private string _isListInboundEmpty;
        private string _isListHistoryEmpty;
        // Leave History List
        public ObservableCollection<LeaveItem> LeaveHistoryItems { get; set; }

       

        public Dictionary<int?, List<LeaveItem>> GroupedLeave { get; set; }
        // Claim
        public ObservableCollection<LeaveItemGroupedItem> LeaveClaims { get; set; }
        public ObservableCollection<LeaveItemGroupedItem> tmpLeaveClaims { get; set; }
        // All Leave Dates
        public Dictionary<int?, List<LeaveItem>> AllLeaveDates { get; set; }

        private MvxCommand<int> m_RemoveCommand;

        private MvxCommand<LeaveItem> _leaveDateGroupSelected;
        private string _memuChangeIndex;

        /// <summary>
        /// Ids present in the latest load but absent from the id list cached by the previous load;
        /// CacheNewItem sets it.
        /// </summary>
        public List<int> NewLeaveInbound { get; set; }


        #endregion
        public LeaveInboundViewModel(IService HttpService, IConnectivity DeviceConnectivity, IDeviceInfo deviceInfo)
            : base(HttpService, DeviceConnectivity, deviceInfo)
        {
            _httpService = HttpService;
            LeaveItems = new ObservableCollection<InBoundItem>();
            LeaveHistoryItems = new ObservableCollection<LeaveItem>();
            LeaveClaims = new ObservableCollection<LeaveItemGroupedItem>();
            tmpLeaveClaims = new ObservableCollection<LeaveItemGroupedItem>();
            // Starts with no context menu choice; the setter leaves MenuChangeIndex alone for
            // "-1", and the next line sets it to "false".
            SelectContextMenuIndex = "-1";
            MenuChangeIndex = "false";
            // Akavache needs the application name set before BlobCache.LocalMachine is first used,
            // because the name decides where the cache is stored.
            BlobCache.ApplicationName = Settings.BlobCacheName;
            PageTitle = "MyLeave";

        }



        /// <summary>
        /// Starts a reload without awaiting it; LoadData reports its own failures through
        /// ShowErrorMessage.
        /// </summary>
        public override void RefreshData()
        {
            LoadData();

        }

        #region Operation

        /// <summary>
        /// Isloading is false while the request runs and becomes true once the load ends or fails,
        /// the early returns on no network and on a null list included.
        /// </summary>
        private async Task LoadData()
        {
            // Resets the empty flag so the previous load's empty-list state is hidden while
            // loading.
            IsListIbound = "false";
            ObservableCollection<InBoundItem> ListOfLeaveItems = new ObservableCollection<InBoundItem>();
            Isloading = false;
            try
            {
                // Asks for requests from 180 days before now, for the current session's user and
                // cross-reference id; a null session throws here and goes to the catch below.
                var NewRequest = new RequestListInBoundItem();
                {
                    NewRequest.hxv_dBegDate = DateTime.Now.AddDays(-180);
                    NewRequest.hxv_Ee_Er_XrefId = Settings.oSession.Session.Ee_Er_XrefId;
                    NewRequest.UserId = Settings.oSession.Session.UsersId;
                }
                // With no network the load ends here and the list stays as it was; the finally
                // block still runs.
                if (!IsNetWorkAvailable())
                {
                    return;
                }

                var ListTask = _httpService.GetListInbounds(NewRequest);
                var ListItems = await ListTask;

              
                // After the await the task has finished, so this branch runs whenever the call
                // returned without throwing.
                if (ListTask.IsCompleted)
                {
                    // Runs before the result is looked at, so an expired session is handled even
                    // when the list is null.
                    CheckSessionExpiration();
                    if (ListItems == null)
                    {
                        Isloading = false;
                        return;
                    }

                    // Newest start date first; items with no start date come last, because null
                    // sorts lowest.
                    ListItems = ListItems.OrderByDescending(x => x.ReqBegDate).ToList();
                    foreach (var x in ListItems)
                    {
                        // Items with account type 31 show "type - relationship"; all other items
                        // show the account type alone.
                        if (x.AccountTypeId == 31)
                        {
                            x.LeaveTypeAndRelationship = x.AccountTypeDESC + " - " + x.CertRelationDESC;
                        }
                        else
                        {
                            x.LeaveTypeAndRelationship = x.AccountTypeDESC;
                        }
                        // The test passes when either date is set (a null date counts as unset), and
                        // then both are formatted, a null one as empty text.
                        if (x.ReqBegDate.GetValueOrDefault() != default(DateTime) || x.ReqEndDate.GetValueOrDefault() != default(DateTime))
                        {
                            x.CombineDate = x.ReqBegDate?.ToString("MM/dd/yy") + " - " + x.ReqEndDate?.ToString("MM/dd/yy");
                        }
                        else
                        {
                            x.CombineDate = "Date Unknown";
                        }
                        // ToString("n") gives two decimals, e.g. 8 becomes "8.00" and 0 becomes
                        // "0.00", so the "0" comparison never matches and the zero case is cleared
                        // by the "0.00" check below; a null duration counts as 0.
                        x.HoursTimeText = x.ReqDurationHours.GetValueOrDefault().ToString("n") == "0" ? "" : x.ReqDurationHours.GetValueOrDefault().ToString("n");

                        if (x.HoursTimeText != "0.00" && x.HoursTimeText != "")
                        {
                            // For example, a duration of 7.5 ends up as "7.50 hours".
                            x.HoursTimeText = x.HoursTimeText + " hours";
                        }
                        else{ x.HoursTimeText = "";}
                        
                        ListOfLeaveItems.Add(x);
                    }
                    // Empties the collection from the previous load before it is replaced;
                    // ListBound still points to that collection until it is reassigned below.
                    LeaveItems.Clear();
                    // The setter raises no change notification; the new list reaches the views
                    // through ListBound below.
                    LeaveItems = ListOfLeaveItems;
                    // One id per item, in the sorted order; these ids are compared with the cache
                    // and then saved.
                    var LisfOfNewId = ListOfLeaveItems.Select(x => x.WebIntakeReviewId).ToList();
                    // Get List From Blobcache and compare for what item id is new
                    try
                    {
                        // The cached list is the id set saved by the previous load; the
                        // subscription compares it with the ids just fetched to find the new ones.
                        // Without a cached list (the first load) or when it cannot be read, every
                        // fetched id is new.
                        BlobCache.LocalMachine.GetObject<List<int>>("LeaveInboundItems").Subscribe(x =>
                       {
                           CacheNewItem(LisfOfNewId, x);

                       }, ex => CacheNewItem(LisfOfNewId, new List<int>()));
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                   
                    // save The list of incomingteam leaves
                    BlobCache.LocalMachine.InsertObject("LeaveInboundItems", LisfOfNewId);


                    // Same collection as LeaveItems; the auto-property raises no notification, so
                    // the explicit one below refreshes the views.
                    ListBound = ListOfLeaveItems;


                    RaisePropertyChanged("ListBound");
                    // A count of 0 sets the flag to "true" so the view can show its empty-list
                    // state.
                    if (ListBound.Count > 0)
                    {
                        IsListIbound = "false";
                    }
                    else
                    {
                        IsListIbound = "true";
                    }

                }
            }
            catch (Exception ex)
            {
                ShowErrorMessage("Please contact Admin or check your network",ex);
            }
            finally
            {
                Isloading = true;
            }
        }

        /// <summary>
        /// Collects, in fetched order, each fetched id that is missing from the cached list.
        /// Example: cached [1, 2] and fetched [3, 2, 1] give NewLeaveInbound = [3]; an empty cache
        /// makes every id new. Fetched ids must be non-null, because casting a null int? throws
        /// InvalidOperationException.
        /// </summary>
        private void CacheNewItem(IList<int?> ItemId, List<int> Cached)
        {
            List<int> LeaveItemIdForCache = new List<int>();
            for (int i = 0; i < ItemId.Count; i++)
            {
                if (!Cached.Contains((int)ItemId[i]))
                {
                    LeaveItemIdForCache.Add((int)ItemId[i]);
                }
            }

            // Replaces the previous result as a whole instead of adding to it.
            NewLeaveInbound = LeaveItemIdForCache;
        }
        #endregion
        #region Properties
        public ObservableCollection<InBoundItem> LeaveItems
        {
            get => _leaveItems;
            set
            {
                _leaveItems = value;
            }
        }

        public ICommand LeaveItemSelectedCommand
        {
            get
            {
                // Created on first read and reused afterwards, as are the other commands here.
                _leaveItemSelectedCommand = _leaveItemSelectedCommand ?? new MvxCommand<object>(DoSelectLeaveItem);
                return _leaveItemSelectedCommand;
            }
        }

        /// <summary>
        /// Selecting an inbound item does nothing. A LeaveItem opens the intermittent details
        /// screen when its duration type is Constant.INTERMITTENT and the continuous details screen
        /// otherwise, passing the item along.
        /// </summary>
        void DoSelectLeaveItem(object item)
        {
            if (item is InBoundItem)
            {
                return;
            }
            else if (item is LeaveItem)
            {
                var LeaveItem = (LeaveItem)item;
                if (LeaveItem.HXLeaveReview_LvDurationTypeId == Constant.INTERMITTENT)
                {
                    this.ShowViewModel<IntLeaveDetailsViewModel>(new NavigationDataLeaveItem { LeaveItem = LeaveItem });
                }
                else
                {
                    this.ShowViewModel<ContLeaveDetailsViewModel>(new NavigationDataLeaveItem { LeaveItem = LeaveItem });
                }

            }

        }

        /// <summary>
        /// "1" opens the new request screen with IsExtended = 1 and the resume and reload flags at
        /// 0; "0" and any other value open it without parameters.
        /// </summary>
        private void DoContextMenuRedirect()
        {
            switch (SelectContextMenuIndex)
            {
                case "0":
                    this.ShowViewModel<RequesNewLeaveViewModel>();
                    break;
                case "1":
                    this.ShowViewModel<RequesNewLeaveViewModel>(new NavigationData { IsResume = 0, IsReloaded = 0, IsExtended = 1 });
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
                // Raises MenuButtonSelected for the view to handle; with no subscriber the command
                // does nothing.
                _MenuButtonSelectedCommand = _MenuButtonSelectedCommand ?? new MvxCommand(() =>
                {
                    if (MenuButtonSelected != null)
                    {
                        MenuButtonSelected(this, EventArgs.Empty);
                    }
                });
                return _MenuButtonSelectedCommand;
            }
        }


        public ICommand RefreshSelectedCommand
        {
            get
            {
                _RefreshSelectedCommand = _RefreshSelectedCommand ?? new MvxCommand(() =>
                {
                    // Reloads the list without awaiting the load.
                    LoadData();

                })
                ;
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

        public ICommand RemoveCommand
        {
            get
            {
                // Removes the claim at the given position; an index outside the list throws
                // ArgumentOutOfRangeException.
                return m_RemoveCommand ?? (m_RemoveCommand = new MvxCommand<int>((i) =>
                {
                    LeaveClaims.RemoveAt(i);
                }));
            }
        }



        public string SelectContextMenuIndex
        {
            get { return _SelectContextMenuIndex; }
            set
            {
                _SelectContextMenuIndex = value;
                RaisePropertyChanged(() => SelectContextMenuIndex);
                // Any value other than "-1" sets MenuChangeIndex to "true"; setting "-1" again
                // leaves it unchanged.
                if (value != "-1")
                {
                    MenuChangeIndex = "true";
                }
            }
        }
       
        public string IsListIbound
        {
            get { return _isListInboundEmpty; }
            set
            {
                _isListInboundEmpty = value;
                RaisePropertyChanged(() => IsListIbound);
            }
        }

        public string IsListHistoryEmpty
        {
            get { return _isListHistoryEmpty; }
            set
            {
                _isListHistoryEmpty = value;
                RaisePropertyChanged(() => IsListHistoryEmpty);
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
        /// The review id must be positive and a key of AllLeaveDates, which must be set before this
        /// runs; otherwise the dates screen opens with -1. On a match the dates go into the
        /// in-memory cache under the id's text, and the screen receives the same id. For example,
        /// id 42 stores its list under "42" and opens the screen with 42.
        /// </summary>
        async void DoSelectdDate(LeaveItem Item)
        {

            if (Item.HXLeaveDates_LvReviewId > 0 && AllLeaveDates.ContainsKey(Item.HXLeaveDates_LvReviewId))
            {
                var output = AllLeaveDates[(int)Item.HXLeaveDates_LvReviewId];
                await BlobCache.InMemory.InsertObject((Item.HXLeaveDates_LvReviewId).ToString(), output);
            }
            else
            {
                this.ShowViewModel<LeaveDatesViewModel>(PanelEnum.Center, false, new StringParameter<int>(-1));
                return;
            }

            if (AllLeaveDates[(int)Item.HXLeaveDates_LvReviewId].Count() >= 0)
            {
                ShowViewModel<LeaveDatesViewModel>(PanelEnum.Center, false, new StringParameter<int>((int)Item.HXLeaveDates_LvReviewId));
            }

        }

        /// <summary>
        /// "true" once a context menu entry other than "-1" has been chosen; it starts as "false".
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

        #endregion

        /// <summary>
        /// Opens the demo browse, friends and profile screens; ShowLeaveInbound opens the home
        /// screen.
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


        public void ShowLeaveInbound()
        {
            this.ShowViewModel<HomeViewModel>();
        }

    }

}

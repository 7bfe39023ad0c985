/*
 * Backs a screen showing one leave entry. Prepare takes the LeaveItem out of the navigation data
 * and stores it in CurrentLeave. Separate bindable properties cover duration, status, types,
 * comments, ids and contact address fields, and each raises change notification through
 * SetProperty under a name given as a string. The code here never copies CurrentLeave into those
 * properties. Edit and save commands call DoEditLeave and DoSaveLeave, and the menu command raises
 * MenuButtonSelected so the view can react.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;
using Cheesebaron.MvxPlugins.Connectivity;
using Cheesebaron.MvxPlugins.DeviceInfo;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Services;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    public class ContLeaveDetailsViewModel : BaseViewModel
    {
        readonly IService _httpService;
        public LeaveItem CurrentLeave { get; set; }

        public event EventHandler UpdateViewClientHandler;

        public ContLeaveDetailsViewModel(IService HttpService, IConnectivity DeviceConnectivity, IDeviceInfo deviceInfo)
            : base(HttpService, DeviceConnectivity, deviceInfo)
        {
            _httpService = HttpService;
        }

        /// <summary>
        /// The base Prepare runs first. The parameters must then be a NavigationDataLeaveItem:
        /// another type throws InvalidCastException, and null throws NullReferenceException when
        /// LeaveItem is read.
        /// </summary>
        public override void Prepare(INavigationData parameters)
        {
            base.Prepare(parameters);
            CurrentLeave = ((NavigationDataLeaveItem)parameters).LeaveItem;
        }

        bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            // SetProperty stores the value and raises a notification only when the value actually
            // changes, using the property-name constant from the base class.
            set { SetProperty(ref _isLoading, value, IsLoadingPropertyName); }
        }

        int _id;
        public int Id
        {
            get { return _id; }
            // Each string name passed to SetProperty must match its property name exactly, or
            // bound views will not see the change.
            set { SetProperty(ref _id, value, "Id"); }
        }

        string _duration;
        public string Duration
        {
            get { return _duration; }
            set { SetProperty(ref _duration, value, "Duration"); }
        }

        string _durationStartDate;
        public string DurationStartDate
        {
            get { return _durationStartDate; }
            set { SetProperty(ref _durationStartDate, value, "DurationStartDate"); }
        }

        string _durationEndDate;
        public string DurationEndDate
        {
            get { return _durationEndDate; }
            set { SetProperty(ref _durationEndDate, value, "DurationEndDate"); }
        }

        string _durationDays;
        public string DurationDays
        {
            get { return _durationDays; }
            set { SetProperty(ref _durationDays, value, "DurationDays"); }
        }

        string _durationhours;
        public string Durationhours
        {
            get { return _durationhours; }
            set { SetProperty(ref _durationhours, value, "Durationhours"); }
        }

        int _status;
        public int Status
        {
            get { return _status; }
            set { SetProperty(ref _status, value, "Status"); }
        }

        int _leaveType;
        public int LeaveType
        {
            get { return _leaveType; }
            set { SetProperty(ref _leaveType, value, "LeaveType"); }
        }

        int _leaveDurationType;
        public int LeaveDurationType
        {
            get { return _leaveDurationType; }
            set { SetProperty(ref _leaveDurationType, value, "LeaveDurationType"); }
        }

        string _leaveComments;
        /// <summary>
        /// The name passed to SetProperty keeps the property's own spelling "LeaveCommments", so a
        /// rename must change both together. Durationhours follows the same rule.
        /// </summary>
        public string LeaveCommments
        {
            get { return _leaveComments; }
            set { SetProperty(ref _leaveComments, value, "LeaveCommments"); }
        }

        int _workScheduleType;
        public int WorkScheduleType
        {
            get { return _workScheduleType; }
            set { SetProperty(ref _workScheduleType, value, "WorkScheduleType"); }
        }

        string _leaveDescription;
        public string LeaveDescription
        {
            get { return _leaveDescription; }
            set { SetProperty(ref _leaveDescription, value, "LeaveDescription"); }
        }

        int _employeeId;
        public int EmployeeId
        {
            get { return _employeeId; }
            set { SetProperty(ref _employeeId, value, "EmployeeId"); }
        }

        int _leaveItemId;
        public int LeaveItemId
        {
            get { return _leaveItemId; }
            set { SetProperty(ref _leaveItemId, value, "LeaveItemId"); }
        }


        //===================EC====================
        string _address1;
        /// <summary>
        /// These four contact fields are separate from CurrentLeave and change only when a binding
        /// or caller sets them.
        /// </summary>
        public string Address1
        {
            get { return _address1; }
            set { SetProperty(ref _address1, value, "Address1"); }
        }

        string _address2;
        public string Address2
        {
            get { return _address2; }
            set { SetProperty(ref _address2, value, "Address2"); }
        }

        string _city;
        public string City
        {
            get { return _city; }
            set { SetProperty(ref _city, value, "City"); }
        }

        string _phoneNumber;
        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set { SetProperty(ref _phoneNumber, value, "PhoneNumber"); }
        }


        //EditLeaveCommand
        ICommand _editLeaveCommand;
        public ICommand EditLeaveCommand
        {
            get
            {
                // Created on first read and cached. The lambda starts DoEditLeave without awaiting
                // the returned Task.
                return _editLeaveCommand = _editLeaveCommand ?? new MvxCommand(() =>
                {
                    DoEditLeave();
                });
            }
        }

        //SaveLeaveCommand
        ICommand _saveLeaveCommand;
        public ICommand SaveLeaveCommand
        {
            get
            {
                // Created on first read and cached. The lambda starts DoSaveLeave without awaiting
                // the returned Task.
                return _saveLeaveCommand = _saveLeaveCommand ?? new MvxCommand(() =>
                {
                    DoSaveLeave();
                });
            }
        }

        protected async Task DoEditLeave()
        {
        }


        protected async Task DoSaveLeave()
        {
        }

        public event EventHandler MenuButtonSelected;
        MvxCommand _MenuButtonSelectedCommand;
        public ICommand MenuSelectedCommand
        {
            get
            {
                // Raises MenuButtonSelected with this view model as sender and EventArgs.Empty.
                // When no handler is attached, running the command does nothing.
                return this._MenuButtonSelectedCommand = this._MenuButtonSelectedCommand ?? new MvxCommand(() =>
                {
                    if (this.MenuButtonSelected != null)
                        this.MenuButtonSelected.Invoke(this, EventArgs.Empty);
                });
            }
        }

    }

}

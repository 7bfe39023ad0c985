 
/*
 * Defines plain property bags passed as navigation parameters between views. Each class implements
 * INavigationData with destination, originView and IsValidPage, then adds fields for one kind of
 * screen: upgrade and session prompts, text, an ID, a leave item or a version check. None of them
 * holds logic, and the empty constructors leave strings and objects null, ints at 0 and bools
 * false until the sender sets them.
 */
namespace Peldevia.myleave.SharedLib
{
    public class NavigationData : INavigationData
    {
		/// <summary>
		/// IsExtended, IsReloaded and IsResume are ints rather than bools, so senders and receivers
		/// must agree on the numeric values; unset, they read as 0.
		/// </summary>
		public int IsExtended{ get; set; }
        public int IsReloaded { get; set; }
		public int IsResume { get; set; }
		public string destination { get; set; }
		public string originView { get; set; }
		public bool IsValidPage { get; set; }

		public NavigationData ()
        {

        }
    }

	public class NavigationDataUpgradeApp : INavigationData
	{
		public string destination { get; set; }
		public string originView { get; set; }
		public bool IsValidPage { get; set; }
		//additional
		public bool IsTimeToUpGrade { get; set; }
		public bool IsSessionExpired { get; set; }
		public bool IsIdleTimedOut { get; set; }
		public bool IsNoConnection { get; set; }

		public NavigationDataUpgradeApp ()
		{

		}
	}

	public class NavigationDataString : INavigationData
	{
		public string text { get; set; }
		public string destination { get; set; }
		public string originView { get; set; }
		public bool IsValidPage { get; set; }
        //additional
		public bool IsTimeToUpGrade { get; set; }
		public bool IsSessionExpired { get; set; }
        public bool IsFeedBack { get; set; }

		public NavigationDataString()
		{
			
		}
	}

	public class GenericNavigationData : INavigationData
	{
		public string ID { get; set; }
		public string destination { get; set; }
		public string originView { get; set; }
		public bool IsValidPage { get; set; }

		public GenericNavigationData()
		{

		}
	}

    public class NavigationDataLeaveItem : INavigationData
    {
        public Models.LeaveItem LeaveItem { get; set; }
        public string destination { get; set; }
        public string originView { get; set; }
        public bool IsValidPage { get; set; }

		public NavigationDataLeaveItem()
		{

		}
    }

    public class NavigationDataCheckVersion : INavigationData
    {
        public string destination { get; set; }
        public string originView { get; set; }
        public bool IsValidPage { get; set; }
        // additional
        public bool IsMinimumVersionMet { get; set; }
        /// <summary>
        /// Like the other added fields here, CheckVersionCommand is only carried; nothing in this
        /// class reads it or checks it against IsMinimumVersionMet.
        /// </summary>
        public int CheckVersionCommand { get; set; }
        public string CheckVersionHeaderText { get; set; }
        public string CheckVersionMessage { get; set; }
        public string CheckVersionButtonLabel { get; set; }

        public NavigationDataCheckVersion()
        {

        }
    }

}

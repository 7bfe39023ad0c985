namespace Peldevia.myleave.SharedLib.Models
{
    /// <summary>
    /// Values are fixed numbers, so stored or sent values keep their meaning if members are
    /// reordered.
    /// </summary>
    public enum LeaveStatus
    {
        Pending = 0,
        Incomplete = 1,
        Complete = 2,
        Denied = 3
    }

    public enum OptionItemType
    {
        Category = 0,
        Signout = 1,
        AppInfo = 2
    }

    /// <summary>
    /// Continuous leave versus intermittent leave.
    /// </summary>
    public enum LeaveType
    {
        Continous = 0,
        Intermittent = 1
    }
}

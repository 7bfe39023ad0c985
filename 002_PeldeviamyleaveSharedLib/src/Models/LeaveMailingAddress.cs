namespace Peldevia.myleave.SharedLib.Models
{
    /// <summary>
    /// Every member is private, so nothing outside can read or set these values.
    /// </summary>
    public class LeaveMailingAddress
    {
        private int EmployeeId { get; set; }
        private int LeaveItemId { get; set; }
        private string Address1 { get; set; }
        private string Address2 { get; set; }
        private string City { get; set; }
        private string PhoneNumber { get; set; }
    }
}

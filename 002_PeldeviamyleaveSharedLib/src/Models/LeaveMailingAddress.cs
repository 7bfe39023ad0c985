namespace Peldevia.myleave.SharedLib.Models
{
    /// <summary>
    /// Every member is private, so the shown code gives no way to read or set these values from
    /// outside.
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

/*
 * Request body pairing an SID with two email addresses and a web intake review ID, plus the
 * inherited UserId.
 */
namespace Peldevia.myleave.SharedLib.Services
{
    public class LeaveRequestConfirmationEmailRequest : RequestBase, IAPIBaseRequest
    {
        public string SID { get; set; }
        public string EmailAddress1 { get; set; }
        public string EmailAddress2 { get; set; }
        public int WebIntakeReviewID { get; set; }
    }
}

/*
 * Request body holding an SID, a cross-reference ID and the inherited UserId.
 */
namespace Peldevia.myleave.SharedLib.Services
{
    public class EmployeeInfoRequest : RequestBase, IAPIBaseRequest
    {
        public string SID { get; set; }
        public int Ee_Er_XrefID { get; set; }
    }
}

/*
 * Standalone request body, not a RequestBase, with its own UserId and two integer arrays that stay
 * null unless assigned.
 */
namespace Peldevia.myleave.SharedLib.Services
{
    public  class RequestAccountBalance
    {
        public int UserId { get; set; }

        public string vlEeXId { get; set; }

        public int CfgClientId { get; set; }

        public int Sub_ErId { get; set; }

        public int[] vWS1 { get; set; }

        public int[] vWS2 { get; set; }

    }
}

/*
 * A request whose ToString returns an empty string, so no query parameters are appended, together
 * with the response row for one leave reason.
 */
using System;

namespace Peldevia.myleave.SharedLib.Services
{
    public class RequestLeaveReason : RequestBase
    {
        public override string ToString()
            => "";
    }

    public class ResponseLeaveReason

    {
        public int ReasonId { get; set; }
        public string Description { get; set; }
        public int? Id { get; set; }
        public string Type { get; set; }
    }

}

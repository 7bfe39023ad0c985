/*
 * A request whose ToString returns an empty string, adding no query parameters, together with the
 * response row describing one leave relation.
 */
using System;

namespace Peldevia.myleave.SharedLib.Services
{
    public class RequestLeaveRelation : RequestBase
    {
        public override string ToString()
            => "";
    }

    public class ResponseLeaveRelation

    {
        public int RelationId { get; set; }
        public string Description { get; set; }
        public int? Id { get; set; }
        public string Type { get; set; }
    }

}

/*
 * Pairs a request, whose ToString renders the integer cross-reference ID and UserId as a query
 * string, with a response row describing a reason and relation under an account type.
 */
using System;

namespace Peldevia.myleave.SharedLib.Services
{
    public class RequestLeaveReasonRelation : RequestBase
    {
        public int Ee_Er_XrefId { get; set; }
        public override string ToString()
            => $"?Ee_Er_XrefId={Ee_Er_XrefId}&UserId={UserId}";
    }

    public class ResponseLeaveReasonRelation

    {
        public int AccountTypeId { get; set; }
        public int ReasonId { get; set; }
        public int RelationId { get; set; }
        public string Description { get; set; }
        public string SideNote { get; set; }
        /// <summary>
        /// Nullable, so a missing Id stays null rather than 0.
        /// </summary>
        public int? Id { get; set; }
        public string Type { get; set; }
    }

}

/*
 * Renders the escaped string cross-reference ID and UserId as a query string; a null ID becomes an
 * empty value.
 */
using System;

namespace Peldevia.myleave.SharedLib.Services
{
    public class RequestionEmployeeAddress : RequestBase
    {
        public string EE_ER_XREFID { get; set; }
        public override string ToString()
                => $"?EE_ER_XREFID={Uri.EscapeDataString(EE_ER_XREFID ?? string.Empty)}&UserId={UserId}";
    }
}

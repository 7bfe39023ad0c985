/*
 * Builds a query string from UserId, an escaped cross-reference ID and a begin date.
 */
using System;

namespace Peldevia.myleave.SharedLib.Services
{
    public class RequestListInBoundItem : RequestBase
    {
        public string hxv_Ee_Er_XrefId { get; set; }

        public DateTime hxv_dBegDate { get; set; }

        /// <summary>
        /// The date is formatted in the current culture's default format, then escaped because it
        /// contains spaces and separators.
        /// </summary>
        public override string ToString()
            => $"?UserId={UserId}&hxv_Ee_Er_XrefId={Uri.EscapeDataString(hxv_Ee_Er_XrefId ?? string.Empty)}&hxv_dBegDate={Uri.EscapeDataString(hxv_dBegDate.ToString())}";
    }
}

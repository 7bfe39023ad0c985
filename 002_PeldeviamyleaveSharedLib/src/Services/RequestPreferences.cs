/*
 * A response row for one notification preference with a mobile flag, and a request that renders
 * the escaped preference and UserId as a query string.
 */
using System;

namespace Peldevia.myleave.SharedLib.Services
{
    public class ResponseUserNotificationPreferences
    {
        public string Preference { get; set; }
        public bool IsMobilPreference { get; set; }
    }

    public class RequestPreferences : RequestBase
    {
        public string Preference { get; set; }
        public override string ToString() => $"?Preference={Uri.EscapeDataString(Preference ?? string.Empty)}&UserId={UserId}";
    }
}

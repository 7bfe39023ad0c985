/*
 * Two settings requests: the static one sends only UserId, and the dynamic one adds client and
 * employer IDs, for example "?UserId=5&CfgClientId=2&ErId=9".
 */
namespace Peldevia.myleave.SharedLib.Services
{
    public class StaticSettingsRequest : RequestBase
    {
        public override string ToString() => $"?UserId={UserId}";
    }

    public class DynamicSettingsRequest : RequestBase
    {
        public int CfgClientId { get; set; }
        public int ErId { get; set; }
        public override string ToString() => $"?UserId={UserId}&CfgClientId={CfgClientId}&ErId={ErId}";
    }
}

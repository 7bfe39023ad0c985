/*
 * Describes the running build. OS, VersionCode and DeviceType return null, null and IPHONE (0)
 * unless a subclass overrides them.
 */
namespace Peldevia.myleave.SharedLib
{
    public abstract class BuildDetails
    {
        public enum DeviceTypeDEf
        {
            IPHONE = 0,
            IPAD = 1,
            ANDROID_PHONE = 2,
            ANDROID_TABLET = 3
        };
        public const string OS_ANDROID = "android";
        public const string OS_IOS = "ios";
        public virtual string OS { get; }
        public virtual string VersionCode { get; }
        public virtual DeviceTypeDEf DeviceType { get; }

    }
}

/*
 * Holds a minimum version and an action for iOS and for Android, all as strings.
 */
namespace Peldevia.myleave.SharedLib
{
    public class VersionControlDTO
    {
		public string IOS_MINIMUM_VERSION { get; set; }
		public string IOS_MINIMUM_VERSION_ACTION { get; set; }
		public string ANDROID_MINIMUM_VERSION { get; set; }
		public string ANDROID_MINIMUM_VERSION_ACTION { get; set; }
	}
}

namespace Peldevia.myleave.Droid
{
    /// <summary>
    /// API_URL is the app's API base; a URL naming one of the two test servers marks a test build.
    /// </summary>
    public static class Constants
    {
        public const string API_URL = SharedLib.Settings.BaseUrl;
        public const string PAM_QWEB01_NUMBER = "qweb01";
        public const string PAM_W081_NUMBER = "w081";
    }
}

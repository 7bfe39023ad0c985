namespace Peldevia.myleave.Droid.Helpers
{
    /// <summary>
    /// The photo being taken: its folder, file, name, path and content URI, kept from the camera
    /// request until its result.
    /// </summary>
    public static class App
    {
        public static string FilePath { get; set; }
        public static string FileName { get; set; }
        public static Android.Net.Uri ImagePath { get; set; }
        public static Java.IO.File _file;
        public static Java.IO.File _dir;
    }
}

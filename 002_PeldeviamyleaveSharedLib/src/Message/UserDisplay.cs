using Peldevia.myleave.SharedLib.Models;

namespace Peldevia.myleave.SharedLib.Message
{
    /// <summary>
    /// The signed-in user shown at the top of the side menu.
    /// </summary>
    public class UserDisplay : OptionItem
    {
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string JobTitle { get; set; }
        public string Capitalize { get; set; }
    }
}

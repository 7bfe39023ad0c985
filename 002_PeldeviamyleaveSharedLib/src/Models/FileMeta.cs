/*
 * Carries a file's name, title and comment as three plain strings.
 */
namespace Peldevia.myleave.SharedLib.Models
{
    public class FileMeta
    {
        public string FileName { get; set; }
        public string FileTitle { get; set; }
        public string FileComment { get; set; }
    }
}

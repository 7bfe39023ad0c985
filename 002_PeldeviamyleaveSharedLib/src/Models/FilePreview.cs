/*
 * Holds one file for preview: an id, its name and path, its raw bytes in FileBinary, a selection
 * flag, an extension, a type string and an integer orientation.
 */
namespace Peldevia.myleave.SharedLib.Models
{
    public class FilePreview
    {
        public long Id { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public byte[] FileBinary { get; set; }
        public bool IsSelected { get; set; }
        public string FileTypeExtension { get; set; }
        public string FileMineType { get; set; }
        public int orientation { get; set; }
    }
}

using System;
using System.Collections.Generic;

namespace Peldevia.myleave.SharedLib.Models
{
    /// <summary>
    /// Stored file details; FileNames, ContentTypes and Names are separate sequences that nothing
    /// pairs up.
    /// </summary>
    public class FileResult
    {
        public IEnumerable<string> FileNames { get; set; }
        public string Description { get; set; }
        public DateTime CreatedTimestamp { get; set; }
        public DateTime UpdatedTimestamp { get; set; }
        public string DownloadLink { get; set; }
        public IEnumerable<string> ContentTypes { get; set; }
        public IEnumerable<string> Names { get; set; }
    }
}

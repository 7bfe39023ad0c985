using System.Collections.Generic;
using System.Linq;

namespace Peldevia.myleave.Droid
{
    public static class ListExtensions
    {
        /// <summary>
        /// The messages of a list of key/message errors, one per line.
        /// </summary>
        public static string Collect(this List<KeyValuePair<string, string>> errors)
        {
            return string.Join(System.Environment.NewLine, errors.Select(e => e.Value));
        }
    }
}

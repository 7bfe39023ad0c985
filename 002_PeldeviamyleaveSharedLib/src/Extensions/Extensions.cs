/*
 * Two extension helpers. AddRange appends every item of a sequence to a collection and returns
 * that same collection, so calls can be chained. StringExtension turns a string into a readable
 * in-memory stream.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Peldevia.myleave.SharedLib.Extensions
{
    public static class CollectionExtensions
    {
        public static ICollection<T> AddRange<T>(this ICollection<T> source, IEnumerable<T> addSource)
        {
            foreach (var item in addSource)
            {
                source.Add(item);
            }
            return source;
        }
    }

    public static class StringExtensions
    {
        public static Stream StringExtension(this string str)
        {

            var stream = new MemoryStream();
            var writer = new StreamWriter(stream);
            writer.Write(str);
            writer.Flush();
            // Rewinds so a reader starts at the first written byte. The writer is not disposed,
            // because disposing a StreamWriter would also close the stream it returns.
            stream.Position = 0;
            return stream;

        }
    }
}

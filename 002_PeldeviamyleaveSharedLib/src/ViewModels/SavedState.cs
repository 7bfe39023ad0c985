/*
 * Two plain data holders: one pairs a name with an integer position, and the other carries a
 * single string DataID.
 */
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Services;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    public class SavedState
    {
        public string Name { get; set; }
        public int Position { get; set; }

    }

    public class ViewModelSimpleParameter
    {
        public string DataID { get; set; }
    }
}

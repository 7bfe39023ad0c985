using Peldevia.myleave.SharedLib.Models;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    /// <summary>
    /// Details of an intermittent leave item chosen in a list.
    /// </summary>
    public class IntLeaveDetailsViewModel : BaseViewModel
    {
        public LeaveItem CurrentLeave { get; private set; }

        public override void Prepare(INavigationData parameters)
        {
            base.Prepare(parameters);
            CurrentLeave = ((NavigationDataLeaveItem)parameters).LeaveItem;
        }
    }
}

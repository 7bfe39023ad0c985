namespace Peldevia.myleave.SharedLib.ViewModels
{
    /// <summary>
    /// Step 2 of the leave request: duration and dates.
    /// </summary>
    public class RequestNewLeaveViewStepTwoViewModel : BaseViewModel
    {
    }
}

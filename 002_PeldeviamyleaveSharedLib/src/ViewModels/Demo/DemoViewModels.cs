/*
 * Three empty view models that take all their behaviour from BaseViewModel.
 */
namespace Peldevia.myleave.SharedLib.ViewModels.Demo
{
    public class BrowseViewModel : BaseViewModel
    {
    }

    public class FriendsViewModel : BaseViewModel
    {
    }

    public class ProfileViewModel : BaseViewModel
    {
    }
}

using System.Windows.Input;
using MvvmCross.Commands;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    /// <summary>
    /// The "get started" slides; the view pages through them, and both buttons end them at home.
    /// </summary>
    public class GetStartedViewModel : BaseViewModel
    {
        public ICommand NextCommand => new MvxCommand(GoToHome);
        public ICommand SkipCommand => new MvxCommand(GoToHome);

        void GoToHome()
        {
            ShowViewModel<RootViewModel>(panel: PanelEnum.None, resetRootViewController: true);
        }
    }
}

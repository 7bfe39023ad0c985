using System.Collections.ObjectModel;
using System.Linq;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    /// <summary>
    /// The first-time intro: one page per intro slide (intro_slide1..4); its last page leads home.
    /// </summary>
    public class IntroListViewModel : BaseViewModel
    {
        public ObservableCollection<IntroViewModel> ItemsViews { get; } = new ObservableCollection<IntroViewModel>(Enumerable.Range(0, 4).Select(_ => new IntroViewModel()));
    }

    public class IntroViewModel : BaseViewModel
    {
        public void GoToHome()
        {
            ShowViewModel<RootViewModel>(panel: PanelEnum.None, resetRootViewController: true);
        }
    }
}

/*
 * Shows a test dialog through the toast service when its command runs.
 */
using System.Windows.Input;
using MvvmCross.Commands;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    public class TestLayoutViewModel : BaseViewModel
    {
        public ICommand OpenDialogCommand => new MvxCommand(() => toastService.DisplayMessageWithTitle("Test", "Test dialog"));
    }
}

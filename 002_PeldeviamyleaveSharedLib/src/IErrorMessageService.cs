/*
 * A toast service from the MvvmCross validation plugin that can also show titled completion and
 * alert messages.
 */
using MvvmCross.Plugin.Validation;

namespace Peldevia.myleave.SharedLib
{
    public interface IErrorMessageService : IMvxToastService
    {
        void DisplayCompletion(string title, string text);
        void DisplayAlert(string title, string text);
    }

}

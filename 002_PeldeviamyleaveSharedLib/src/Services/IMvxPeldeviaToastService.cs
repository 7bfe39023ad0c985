/*
 * Extends the MvvmCross validation toast service with titled messages, completion notices, plain
 * toasts, and a message that then runs an action.
 */
using System;

using MvvmCross.Plugin.Validation;

namespace Peldevia.myleave.SharedLib.Services
{
    public interface IMvxPeldeviaToastService : IMvxToastService
    {
        void DisplayMessageAndDoSomething(string title, string text, Action action);
        void DisplayMessageWithTitle(string title, string text);
        void DisplayCompletion(string title, string text);
        void DisplayToast(string message);
    }
}

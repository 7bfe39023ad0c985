/*
 * Event data for an error dialog, holding a title, a message and close-button text; all three are
 * set once in the constructor because the setters are private.
 */
using System;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Services;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    public class ErrorEventArgs : EventArgs
    {
        public string Title { get; private set; }
        public string Message { get; private set; }
        public string CloseTitle { get; private set; }

        public ErrorEventArgs(string title, string message, string closeTitle)
        {
            Title = title;
            Message = message;
            CloseTitle = closeTitle;
        }
    }
}

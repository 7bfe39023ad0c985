/*
 * Event data holding a title, a message and a close-button title; the constructor sets all three
 * once and they stay read-only afterwards.
 */
using System;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    public class UpdateClientEventArgs : EventArgs
    {
        public string Title { get; private set; }

        public string Message { get; private set; }

        public string CloseTitle { get; private set; }

        public UpdateClientEventArgs(string title, string message, string closeTitle)
        {
            Title = title;
            Message = message;
            CloseTitle = closeTitle;
        }
    }
}

/*
 * Wraps a chosen panel and a show flag in an MvvmCross presentation hint built with a null bundle;
 * both values are fixed at construction, and ShowPanel defaults to true.
 */
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Services;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    public class ActivePanelPresentationHint : MvvmCross.ViewModels.MvxPresentationHint
    {
        public readonly PanelEnum ActivePanel;
        public readonly bool ShowPanel;

        public ActivePanelPresentationHint(PanelEnum activePanel, bool showPanel = true) : base((MvvmCross.ViewModels.MvxBundle)null)
        {
            ActivePanel = activePanel;
            ShowPanel = showPanel;
        }


    }
}

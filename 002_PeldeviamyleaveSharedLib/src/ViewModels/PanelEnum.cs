/*
 * Panel positions: None is 0, then Center, Left and Right are 1 to 3.
 */
namespace Peldevia.myleave.SharedLib.ViewModels
{
    public enum PanelEnum
    {
        None = 0,
        Center = 1,
        Left = 2,
        Right = 3

    }
}

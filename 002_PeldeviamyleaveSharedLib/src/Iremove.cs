/*
 * Gives an implementing type one read-only remove command to bind to.
 */
using System.Windows.Input;
namespace Peldevia.myleave.SharedLib
{
    public interface IRemove
    {
        ICommand RemoveCommand { get; }
    }


}

// Stand-in for MvvmCross.Commands: synchronous, typed and asynchronous ICommand implementations.
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Base;

namespace MvvmCross.Commands
{
    public interface IMvxCommand : ICommand
    {
    }

    public interface IMvxAsyncCommand : IMvxCommand
    {
        Task ExecuteAsync(object parameter = null);
    }

    public abstract class MvxCommandBase
    {
        public event EventHandler CanExecuteChanged;
    }

    public class MvxCommand : MvxCommandBase, IMvxCommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter = null) => _canExecute == null || _canExecute();

        public void Execute(object parameter = null)
        {
            if (CanExecute(parameter))
                _execute();
        }
    }

    public class MvxCommand<T> : MvxCommandBase, IMvxCommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute((T)MvxConvert.ChangeType(parameter, typeof(T)));

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                _execute((T)MvxConvert.ChangeType(parameter, typeof(T)));
        }
    }

    public class MvxAsyncCommand : MvxCommandBase, IMvxAsyncCommand
    {
        private readonly Func<Task> _execute;
        private readonly Func<bool> _canExecute;

        public MvxAsyncCommand(Func<Task> execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter = null) => _canExecute == null || _canExecute();

        public async void Execute(object parameter = null) => await ExecuteAsync(parameter);

        /// <summary>
        /// A call made while an earlier run is still going starts another run; MvvmCross's async
        /// command by default refuses concurrent runs and reports CanExecute false until the
        /// running task ends.
        /// </summary>
        public Task ExecuteAsync(object parameter = null) => CanExecute(parameter) ? _execute() : Task.CompletedTask;
    }
}

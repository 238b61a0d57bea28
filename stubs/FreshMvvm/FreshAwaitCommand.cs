// Stand-in for the FreshMvvm NuGet package (not served here): a command whose action gets the
// parameter and a TaskCompletionSource; it can't run again until the action sets the result.
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace FreshMvvm
{
    public class FreshAwaitCommand : ICommand
    {
        readonly Action<object, TaskCompletionSource<bool>> _execute;
        bool _running;

        public FreshAwaitCommand(Action<object, TaskCompletionSource<bool>> execute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => !_running;

        public async void Execute(object parameter)
        {
            if (_running)
                return;
            SetRunning(true);
            try
            {
                var tcs = new TaskCompletionSource<bool>();
                _execute(parameter, tcs);
                await tcs.Task;
            }
            finally
            {
                SetRunning(false);
            }
        }

        void SetRunning(bool running)
        {
            _running = running;
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System;
using System.Windows.Input;

namespace Xamarin.Forms
{
    // Runs its action when executed; always executable.
    public sealed class Command : ICommand
    {
        readonly Action<object> _execute;

        public Command(Action execute) : this(parameter => execute())
        {
        }

        public Command(Action<object> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _execute(parameter);
    }
}

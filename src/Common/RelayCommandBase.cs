using System;
using System.Windows.Input;

namespace tts.Common
{
    public class RelayCommandBase : ICommand
    {
        public Action<object> DoExecute { get; set; }

        public Func<object, bool> DoCanExecute { get; set; }

        public bool CanExecute(object parameter)
        {
            // With no DoCanExecute set this returns false, so bound controls stay disabled.
            return DoCanExecute?.Invoke(parameter) ?? false;
        }

        public void Execute(object parameter)
        {
            DoExecute?.Invoke(parameter);
        }

        public event EventHandler CanExecuteChanged;
    }
}

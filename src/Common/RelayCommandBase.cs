using System;
using System.Windows.Input;

namespace tts.Common
{
    public class RelayCommandBase : ICommand
    {
        public Action<object> DoExcute { get; set; }

        public Func<object, bool> DoCanExcute { get; set; }

        public bool CanExecute(object parameter)
        {
            // With no DoCanExcute set this returns false, so bound controls stay disabled.
            return DoCanExcute?.Invoke(parameter) ?? false;
        }

        public void Execute(object parameter)
        {
            DoExcute?.Invoke(parameter);
        }

        public event EventHandler CanExecuteChanged;
    }
}

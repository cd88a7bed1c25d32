/*
 * Prism DelegateCommand variants that raise CanExecuteChanged each time WPF's
 * CommandManager.RequerySuggested fires. CanExecute is therefore re-queried on input and focus
 * changes without explicit calls. Each instance subscribes a stored handler in its constructor and
 * removes it in its finalizer.
 */
using System;
using System.Windows.Input;
using Prism.Commands;

namespace Common.RealTimeDelegateCommand
{
    public class RealTimeDelegateCommand : DelegateCommand
    {
        /// <summary>
        /// RequerySuggested holds its handlers weakly. Keeping the delegate in this field keeps it
        /// alive as long as the command, and the same instance can be unsubscribed.
        /// </summary>
        public EventHandler myCanExecuteChanged;

        void OnCanExecuteChanged(object sender, EventArgs e)
        {
            base.OnCanExecuteChanged();
        }
        public RealTimeDelegateCommand(Action executeMethod) : base(executeMethod)
        {
            myCanExecuteChanged = OnCanExecuteChanged;
            CommandManager.RequerySuggested += myCanExecuteChanged;
        }

        public RealTimeDelegateCommand(Action executeMethod, Func<bool> canExecuteMethod) : base(executeMethod, canExecuteMethod)
        {
            myCanExecuteChanged = OnCanExecuteChanged;
            CommandManager.RequerySuggested += myCanExecuteChanged;
        }

        /// <summary>
        /// The finalizer removes the same delegate instance that the constructor added.
        /// </summary>
        ~RealTimeDelegateCommand()
        {
            CommandManager.RequerySuggested -= myCanExecuteChanged;
        }
    }

    /// <summary>
    /// Same mechanism for commands that take an object parameter.
    /// </summary>
    public class RealTimeDelegateCommandWithParameter : DelegateCommand<object>
    {
        public EventHandler myCanExecuteChanged;

        void OnCanExecuteChanged(object sender, EventArgs e)
        {
            base.OnCanExecuteChanged();
        }
        public RealTimeDelegateCommandWithParameter(Action<object> executeMethod, Func<object, bool> canExecuteMethod) : base(executeMethod, canExecuteMethod)
        {
            myCanExecuteChanged = OnCanExecuteChanged;
            CommandManager.RequerySuggested += myCanExecuteChanged;
        }

        ~RealTimeDelegateCommandWithParameter()
        {
            CommandManager.RequerySuggested -= myCanExecuteChanged;
        }
    }
}

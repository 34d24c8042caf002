using System;
using System.Diagnostics;
using System.Windows.Input;

namespace PRIRONOR.WPF.MVVM
{
    /// <summary>
    ///     A command whose sole purpose is to relay its functionality to other objects by invoking delegates. The default return value for the CanExecute method is 'true'.
    /// </summary>
    public class RelayCommand : ICommand
    {
        /// <summary>
        ///     Occurs when CRUD of the can execute action or the requery suggested of the command manager is fired.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // Each handler goes on both the private event and CommandManager.RequerySuggested. It
            // then fires on an explicit RaiseCanExecuteChanged and also on WPF's global requery.
            add
            {
                _internalCanExecuteChanged += value;
                CommandManager.RequerySuggested += value;
            }
            // Removal has to mirror add exactly. A handler left on RequerySuggested keeps being
            // called after it has been detached from the private event.
            remove
            {
                _internalCanExecuteChanged -= value;
                CommandManager.RequerySuggested -= value;
            }
        }

        /// <summary>
        ///     Defines the method to be called when the command is invoked.
        /// </summary>
        private readonly Action _execute;

        /// <summary>
        ///     Defines a method that determines whether the command can execute in its current state.
        /// </summary>
        private readonly Func<bool> _canExecute;

        /// <summary>
        ///     Occurs when the can execute action is fired.
        /// </summary>
        private event EventHandler _internalCanExecuteChanged;

        /// <summary>
        ///     Initializes a new instance of the <see cref="RelayCommand" /> class.
        /// </summary>
        /// <param name="execute">The action to perform when command is executed.</param>
        public RelayCommand(Action execute)
            : this(execute, true)
        {
        }


        /// <summary>
        ///     The can execute value to use in instances where a canExecute method was not provided.
        /// </summary>
        private readonly bool _canExecuteValue = true;

        /// <summary>
        ///     Initializes a new instance of the <see cref="RelayCommand" /> class.
        /// </summary>
        /// <param name="execute">The action to perform when command is executed.</param>
        /// <param name="canExecute">The value used to determine whether the command can execute.</param>
        public RelayCommand(Action execute, bool canExecute)
        {
            // A missing action fails at construction rather than on first execution. The bool
            // fixes the CanExecute answer for the whole life of the command.
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecuteValue = canExecute;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="RelayCommand" /> class.
        /// </summary>
        /// <param name="execute">The action to perform when command is executed.</param>
        /// <param name="canExecute">The method used to determine whether the command can execute.</param>
        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            // canExecute may be null. CanExecute then falls back to _canExecuteValue, which keeps
            // its initializer of true because this constructor never assigns it.
            _canExecute = canExecute;
        }

        /// <summary>
        ///     Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
        /// <returns>True if this command can be executed; otherwise, false.</returns>
        [DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // The parameter is ignored. A supplied delegate always decides, and the fixed value is
            // used only when no delegate exists.
            return _canExecute?.Invoke() ?? _canExecuteValue;
        }

        /// <summary>
        ///     Raises the CanExecuteChanged event, which results in the CanExecute method being invoked.  This logic
        ///     is used when a can execute method was provided.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            // Without a delegate the answer can never change, so the private event is not raised.
            // Subscribers still receive RequerySuggested.
            if (_canExecute != null)
            {
                OnCanExecuteChanged();
            }
        }

        /// <summary>
        ///     Raises the can execute event.
        /// </summary>
        protected virtual void OnCanExecuteChanged()
        {
            _internalCanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        ///     Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
        public void Execute(object parameter)
        {
            // This runs the action without consulting CanExecute and ignores the parameter.
            _execute();
        }
    }

    /// <summary>
    ///     A command whose sole purpose is to relay its functionality to other objects by invoking delegates. The default return value for the CanExecute method is 'true'.  This
    ///     class allows you to accept command parameters in the Execute and CanExecute callback methods.
    /// </summary>
    /// <typeparam name="T">The type associated with the parameaters.</typeparam>
    public class RelayCommand<T> : ICommand
    {
        /// <summary>
        ///     Occurs when CRUD of the can execute action or the requery suggested of the command manager is fired.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                _internalCanExecuteChanged += value;
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                _internalCanExecuteChanged -= value;
                CommandManager.RequerySuggested -= value;
            }
        }

        /// <summary>
        ///     Defines the method to be called when the command is invoked.
        /// </summary>
        private readonly Action<T> _execute;

        /// <summary>
        ///     Defines a method that determines whether the command can execute in its current state.
        /// </summary>
        private readonly Predicate<T> _canExecute;

        /// <summary>
        ///     Occurs when the can execute action is fired.
        /// </summary>
        private event EventHandler _internalCanExecuteChanged;

        /// <summary>
        ///     Initializes a new instance of the <see cref="RelayCommand{T}" /> class.
        /// </summary>
        /// <param name="execute">The action to perform when command is executed.</param>
        public RelayCommand(Action<T> execute) : this(execute, true)
        {
        }

        /// <summary>
        ///     The can execute value to use in instances where a canExecute method was not provided.
        /// </summary>
        private readonly bool _canExecuteValue = true;

        /// <summary>
        ///     Initializes a new instance of the <see cref="RelayCommand{T}" /> class.
        /// </summary>
        /// <param name="execute">The action to perform when command is executed.</param>
        /// <param name="canExecute">The value used to determine whether the command can execute.</param>
        public RelayCommand(Action<T> execute, bool canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecuteValue = canExecute;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="RelayCommand{T}" /> class.
        /// </summary>
        /// <param name="execute">The action to perform when command is executed.</param>
        /// <param name="canExecute">The method used to determine whether the command can execute.</param>
        public RelayCommand(Action<T> execute, Predicate<T> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        /// <summary>
        ///     Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
        /// <returns>True if this command can be executed; otherwise, false.</returns>
        public bool CanExecute(object parameter)
        {
            // Null is accepted only when T is a reference type or Nullable<>, and a non-null value
            // must be a T. For example, with T = int a null parameter throws, while with T = int?
            // it passes.
            if ((parameter == null && !typeof(T).TypeCanBeAssignedNull()) || (parameter != null && !(parameter is T)))
            {
                throw new InvalidCommandParameterTypeException(typeof(T), parameter?.GetType());
            }

            // The check above guarantees the cast succeeds. A null parameter reaches the predicate
            // as default(T).
            return _canExecute?.Invoke((T) parameter) ?? _canExecuteValue;
        }

        /// <summary>
        ///     Raises the CanExecuteChanged event, which results in the CanExecute method being invoked.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            if (_canExecute != null)
            {
                OnCanExecuteChanged();
            }
        }

        /// <summary>
        ///     Raises the CanExecuteChanged event.
        /// </summary>
        protected virtual void OnCanExecuteChanged()
        {
            _internalCanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        ///     Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
        public void Execute(object parameter)
        {
            // Execute goes through CanExecute, so a mismatched parameter throws here as well. A
            // false result skips the action without any signal.
            if (CanExecute(parameter))
            {
                _execute((T) parameter);
            }
        }
    }

    internal static class RelayCommandExtensions
    {
        /// <summary>
        /// This is constrained to Type so it can be called on typeof(T). Examples: string gives
        /// true, int gives false, int? gives true.
        /// </summary>
        public static bool TypeCanBeAssignedNull<T>(this T type) where T : Type
        {
            return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
        }
    }
}

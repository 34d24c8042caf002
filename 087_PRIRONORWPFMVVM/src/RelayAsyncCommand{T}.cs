namespace PRIRONOR.WPF.MVVM
{
    using System;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// An implementation of a simple command with provided parameter data
    /// </summary>
    /// <typeparam name="T">Parameter type</typeparam>
    public class RelayAsyncCommand<T> : IAsyncCommand<T>
    {
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;

        /// <summary>
        /// Read directly by CanExecute. It is written only through IsExecuting, so each change
        /// raises CanExecuteChanged on the dispatcher, or raises nothing when Application.Current
        /// is null.
        /// </summary>
        private bool _isExecuting;

        /// <summary>
        /// Occurs when changes occur that affect whether or not the command should execute.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Indicates is command executing or not
        /// </summary>
        public bool IsExecuting
        {
            get => _isExecuting;
            private set
            {
                _isExecuting = value;
                RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="execute">Execution logic</param>
        /// <param name="canExecute">Optional execution availability logic. If true, execution is available</param>
        public RelayAsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;

            // Requeries from WPF re-raise CanExecuteChanged, so the predicate is evaluated again
            // with the current parameter.
            CommandManager.RequerySuggested += RequerySuggestedHandler;
        }

        /// <summary>
        /// Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">Data used by the command.</param>
        /// <returns>True if commands can execute logic, otherwise false</returns>
        public bool CanExecute(T parameter) =>
            !_isExecuting && (_canExecute?.Invoke(parameter) ?? true);

        /// <summary>
        /// Executing the logic provided in the constructor
        /// </summary>
        public async Task ExecuteAsync(T parameter)
        {
            // Ignored while a run is in progress or when the predicate rejects this parameter.
            if(CanExecute(parameter))
            {
                try
                {
                    IsExecuting = true;
                    // Resumes on the captured context so the reset in finally runs there.
                    await _execute(parameter).ConfigureAwait(true);
                }
                finally
                {
                    // Reset even if the task faults; the exception still propagates.
                    IsExecuting = false;
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="CanExecuteChanged"/> event.
        /// </summary>
        public void RaiseCanExecuteChanged() =>
            Application.Current?.Dispatcher.Invoke(() => CanExecuteChanged?.Invoke(this, EventArgs.Empty));

        /// <summary>
        /// Handler of the <see cref="CommandManager.RequerySuggested"/> event.
        /// Occurs when the command manager detects conditions in the environment that might change the ability of a command to execute.
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Args of event</param>
        private void RequerySuggestedHandler(object sender, EventArgs e) =>
            RaiseCanExecuteChanged();

        #region ICommand Implementation

        bool ICommand.CanExecute(object parameter)
        {
            // A null parameter is rejected when TypeCanBeAssignedNull is false for T, and any
            // non-null parameter must be a T. Such input throws here instead of returning false.
            if (!typeof(T).TypeCanBeAssignedNull() && parameter == null ||
                parameter != null && !(parameter is T))
            {
                throw new InvalidCommandParameterTypeException(typeof(T), parameter?.GetType());
            }

            return CanExecute((T)parameter);
        }

        /// <summary>
        /// async void: any exception, including one from the cast, is rethrown on the captured
        /// context.
        /// </summary>
        async void ICommand.Execute(object parameter) =>
            await ExecuteAsync((T)parameter).ConfigureAwait(true);

        #endregion ICommand Implementation
    }
}

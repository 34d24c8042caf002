namespace PRIRONOR.WPF.MVVM
{
    using System;
    using System.Diagnostics;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// An implementation of a simple command.
    /// </summary>
    public class RelayAsyncCommand : IAsyncCommand
    {
        private readonly Func<Task> _execute;
        private readonly Func<bool> _canExecute;

        private bool _isExecuting;

        /// <summary>
        /// Indicates is command executing or not
        /// </summary>
        public bool IsExecuting
        {
            get => _isExecuting;
            private set
            {
                // Raising here lets bound controls disable while the task runs and re-enable once
                // it ends.
                _isExecuting = value;
                // RaiseCanExecuteChanged invokes handlers synchronously on the dispatcher, and
                // raises nothing when Application.Current is null.
                RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="execute">Execution logic</param>
        /// <param name="canExecute">Code execution will be allowed if true</param>
        public RelayAsyncCommand(Func<Task> execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;

            // Every WPF requery suggestion re-raises CanExecuteChanged, so the optional predicate
            // is read again.
            CommandManager.RequerySuggested += RequerySuggestedHandler;
        }

        /// <summary>
        /// Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        /// <returns>True if commands can execute logic, otherwise false</returns>
        [DebuggerStepThrough]
        public bool CanExecute() => 
            !IsExecuting && (_canExecute?.Invoke() ?? true);

        /// <summary>
        /// Occurs when changes occur that affect whether or not the command should execute.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Executing the logic provided in the constructor
        /// </summary>
        public async Task ExecuteAsync()
        {
            // A call while a previous run is still executing, or while the predicate returns
            // false, completes without running anything.
            if (CanExecute())
            {
                try
                {
                    IsExecuting = true;

                    // Resumes on the captured context, normally the UI thread, so the finally
                    // block and the event it raises run there.
                    await _execute().ConfigureAwait(true);
                }
                finally
                {
                    // Runs even when the task faults; the exception still reaches the caller.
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

        bool ICommand.CanExecute(object parameter) =>
            CanExecute();

        /// <summary>
        /// async void: an exception from the command is rethrown on the captured context rather
        /// than returned. The parameter is ignored.
        /// </summary>
        async void ICommand.Execute(object parameter) =>
            await ExecuteAsync().ConfigureAwait(true);

        #endregion ICommand implementation
    }
}

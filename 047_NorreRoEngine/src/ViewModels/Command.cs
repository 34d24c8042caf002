/*
 * Base for WPF commands whose subclasses supply parameterless CanExecute and Execute; the ICommand
 * parameter is ignored, and Execute checks CanExecute first, so calling it while disabled does
 * nothing.
 */
namespace NorreRo.Engine.ViewModels
{
    using System;
    using System.Windows.Input;
    public abstract class Command : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            // Handlers attach to CommandManager.RequerySuggested, so RaiseCanExecuteChanged makes
            // WPF requery every command, not only this one.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        protected abstract bool CanExecute();
        protected abstract void Execute();
        protected void RaiseCanExecuteChanged()
        {
            CommandManager.InvalidateRequerySuggested();
        }
        public bool CanExecute(object parameter)
        {
            return CanExecute();
        }
        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                Execute();
        }
    }
}

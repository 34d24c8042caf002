using System;
using System.Windows.Input;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.Engine.ViewModels
{
    /// <summary>
    /// Base of the workspaces (windows and dialogs) that the visualization service shows. Close
    /// raises Closing with the result and marks the workspace closed; the close commands are
    /// offered only while CanClose allows them.
    /// </summary>
    public abstract class WorkspaceModel : ViewModel, IWorkspaceModel
    {
        private IChangeableString _title;
        private ICommand _closeCommand;
        private ICommand _closeXCommand;

        public IChangeableString Title
        {
            get => _title;
            protected set
            {
                _title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }

        public event EventHandler<ClosingEventArgs> Closing;

        public bool WasClosed { get; private set; }

        /// <summary>Closes the workspace with a negative result.</summary>
        public ICommand CloseCommand => _closeCommand ?? (_closeCommand = new RelayCommand(() => Close(false), CanClose));

        /// <summary>The window's close button; runs CloseX.</summary>
        public ICommand CloseXCommand => _closeXCommand ?? (_closeXCommand = new RelayCommand(CloseX, CanClose));

        protected virtual bool CanClose() => true;

        protected virtual void CloseX()
        {
            Close(false);
        }

        protected virtual void Close(bool result)
        {
            Closing?.Invoke(this, new ClosingEventArgs(result));
            WasClosed = true;
            RaisePropertyChanged(nameof(WasClosed));
        }
    }
}

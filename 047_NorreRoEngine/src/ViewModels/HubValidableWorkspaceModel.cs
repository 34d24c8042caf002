using System;
using System.Windows.Input;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.Engine.ViewModels
{
    /// <summary>
    /// A workspace (window or dialog) whose validity and notifications come from its fields, with
    /// the closing behaviour of <see cref="WorkspaceModel"/>.
    /// </summary>
    public abstract class HubValidableWorkspaceModel : HubValidableModel, IWorkspaceModel
    {
        private IChangeableString _title;
        private ICommand _closeCommand;
        private ICommand _closeXCommand;

        protected HubValidableWorkspaceModel(ILogger logger, Translation translation = null, Func<ValidationError, bool> resultFilter = null)
            : base(logger, translation, resultFilter)
        {
        }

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

        public ICommand CloseCommand => _closeCommand ?? (_closeCommand = new RelayCommand(() => Close(false), CanClose));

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

        /// <summary>Shows the errors of the state as the workspace's notifications, in place of earlier ones.</summary>
        protected void ApplyValidationState(IValidationState validationState) => RegisterNotifiedResult(validationState);

        protected bool ApplyValidationState<T>(Result<T, IValidationState> result) => RegisterNotifiedResult(result);
    }
}

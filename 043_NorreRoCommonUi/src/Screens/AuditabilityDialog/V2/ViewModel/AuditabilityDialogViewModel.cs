/*
 * Dialog view model that lets the user pick an audit override reason. Initialize sends a
 * GetAuditOverrideReasonsQuery and adds each returned reason as an option, and each option's label
 * is looked up in the injected translations with the reason as its key. ContinueCommand only sets
 * ContinueAudit to true. SaveCommand is enabled once a reason is selected and closes the dialog
 * with true, while CancelCommand closes it with false.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.Audit.Queries.GetAuditOverrideReasons;
using NorreRo.Engine;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Screens.AuditabilityDialog.V2.ViewModel
{
    public sealed class AuditabilityDialogViewModel : WorkspaceModel
    {
        private readonly Translation _translations;
        private readonly IRequestCourier _mediator;

        public ViewModelProperty<bool> ContinueAudit { get; }

        public System.Collections.ObjectModel.ObservableCollection<ChangeableOptionItem<string>> Reasons { get; }
        
        public ViewModelProperty<ChangeableOptionItem<string>> SelectedReason { get; }

        public System.Windows.Input.ICommand ContinueCommand { get; }

        public System.Windows.Input.ICommand CancelCommand { get; }

        public System.Windows.Input.ICommand SaveCommand { get; }

        public AuditabilityDialogViewModel(Translation translations, IRequestCourier mediator)
        {
            // Starts false, and only ContinueCommand ever sets it to true.
            ContinueAudit = new ViewModelProperty<bool>(false, ViewModelPropertyOptions.Default);
            
            Reasons = new System.Collections.ObjectModel.ObservableCollection<ChangeableOptionItem<string>>();
            SelectedReason = new ViewModelProperty<ChangeableOptionItem<string>>(ViewModelPropertyOptions.Default);
            
            // Null arguments fail at construction rather than at the first lookup or query.
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));

            // The injected translation set must hold a "Title" key.
            Title = ChangeableString.Create(_translations, t => t.GetByKey("Title"));

            ContinueCommand = new RelayCommand(() => ContinueAudit.SetValue(true, ValueChangeEvents.All));
            
            CancelCommand = new RelayCommand(Cancel);
            
            SaveCommand = new RelayCommand(Save, CanSave);
        }

        public override Task Initialize(CancellationToken cancellationToken)
        {
            // Tap runs the callback only when the result succeeds; on failure Reasons stays empty,
            // so Save can never be enabled.
            return _mediator.Send(new GetAuditOverrideReasonsQuery(), cancellationToken).Tap(reasons =>
            {
                foreach (var reason in reasons)
                {
                    // The reason string is both the option's value and its translation key. Items
                    // are appended without clearing, so a second Initialize call lists every
                    // reason twice.
                    Reasons.Add(new ChangeableOptionItem<string>(reason, ChangeableString.Create(_translations, t => t.GetByKey(reason))));
                }
            });
        }

        private bool CanSave()
        {
            // Null until the user selects an option.
            return SelectedReason.Value != null;
        }

        private void Save()
        {
            Close(true);
        }

        private void Cancel()
        {
            Close(false);
        }
    }
}

/*
 * Holds six boolean tolerance flags for the method-selection screen and keeps each flag's value
 * and validation state in step with results from the application layer. Initialize sends a query
 * for the stored tolerances through the request courier, and the result, success or failure, is
 * spread across the flags. Other code can pass later results through the Register or Append
 * overloads, which return the result unchanged so they can sit inside a result chain.
 * GetTolerancesDto packs the current flags back into a DTO. Dispose removes the flags that the
 * constructor registered and drops this instance's event subscriptions.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using Castle.Core.Logging;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TolerancesToApply;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using ISFS.Core;

namespace NorreRo.AWICC.Screens.MethodSelection.ViewModel
{
    public class TolerancesToApplyViewModel : HubValidableModel, IScreenElement
    {
        private readonly IRequestCourier _mediator;
        private readonly IDomainEventSubscriptionManager _eventSubscriptionManager;
        /// <summary>
        /// Guards Dispose so that cleanup runs once, even if Dispose is called again.
        /// </summary>
        private bool _disposed;

        public ViewModelPropertyEx<bool> None { get; }
        public ViewModelPropertyEx<bool> OimlInitial { get; }
        public ViewModelPropertyEx<bool> OimlInService { get; }
        public ViewModelPropertyEx<bool> NistAcceptance { get; }
        public ViewModelPropertyEx<bool> NistMaintenance { get; }
        public ViewModelPropertyEx<bool> CustomTolerance { get; }

        public TolerancesToApplyViewModel(
            ILogger logger,
            IRequestCourier mediator,
            IDomainEventSubscriptionManager eventSubscriptionManager,
            MethodSelectionValidationsTranslations validationsTranslations) : base(logger, validationsTranslations)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _eventSubscriptionManager = eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));

            // Each flag is created with its own name and the shared translations, and is marked
            // validable so it can carry a validation state.
            None = new ViewModelPropertyEx<bool>(nameof(None), validationsTranslations, ViewModelPropertyOptions.Validable);
            OimlInitial = new ViewModelPropertyEx<bool>(nameof(OimlInitial), validationsTranslations, ViewModelPropertyOptions.Validable);
            OimlInService = new ViewModelPropertyEx<bool>(nameof(OimlInService), validationsTranslations, ViewModelPropertyOptions.Validable);
            NistAcceptance = new ViewModelPropertyEx<bool>(nameof(NistAcceptance), validationsTranslations, ViewModelPropertyOptions.Validable);
            NistMaintenance = new ViewModelPropertyEx<bool>(nameof(NistMaintenance), validationsTranslations, ViewModelPropertyOptions.Validable);
            CustomTolerance = new ViewModelPropertyEx<bool>(nameof(CustomTolerance), validationsTranslations, ViewModelPropertyOptions.Validable);

            // Registers the six flags with the base class. Dispose removes the same six, so the
            // two lists must stay in step when a flag is added or removed.
            AddValidables(this.None, this.OimlInitial, this.OimlInService, this.NistAcceptance, this.NistMaintenance, this.CustomTolerance);
        }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // ConfigureAwait(true) resumes on the captured context, so the flags are updated on
            // the calling thread rather than a pool thread.
            await InitializeTolerancesToApply(cancellationToken).ConfigureAwait(true);
        }

        private async Task InitializeTolerancesToApply(CancellationToken cancellationToken)
        {
            // Finally passes the query result on whether it succeeded or failed. On failure the
            // flags still receive the validation state through the DTO overload.
            await _mediator.Send(new PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTolerancesToApply.GetTolerancesToApplyQuery(), cancellationToken)
                .Finally(RegisterValidatedTolerancesToApply)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Each flag takes its value from the matching DTO field with no change events, so a loaded
        /// or returned value does not count as a user edit (and does not send the tolerances again).
        /// The result is returned unchanged so the call can sit inside a result chain.
        /// </summary>
        internal Result<TolerancesToApplyDto, IValidationState> RegisterValidatedTolerancesToApply(Result<TolerancesToApplyDto, IValidationState> result)
        {
            None.RegisterValidatedResult(result, tolerances => tolerances.None, ValueChangeEvents.None);
            OimlInitial.RegisterValidatedResult(result, tolerances => tolerances.OimlInitial, ValueChangeEvents.None);
            OimlInService.RegisterValidatedResult(result, tolerances => tolerances.OimlInService, ValueChangeEvents.None);
            NistAcceptance.RegisterValidatedResult(result, tolerances => tolerances.NistAcceptance, ValueChangeEvents.None);
            NistMaintenance.RegisterValidatedResult(result, tolerances => tolerances.NistMaintenance, ValueChangeEvents.None);
            CustomTolerance.RegisterValidatedResult(result, tolerances => tolerances.CustomTolerance, ValueChangeEvents.None);

            return result;
        }

        internal Result<Unit, IValidationState> RegisterValidatedTolerancesToApply(Result<Unit, IValidationState> result)
        {
            // Handles results that carry no payload (Unit). It updates each flag's validation
            // state from the result but leaves the flag values as they are.
            None.RegisterValidatedResult(result);
            OimlInitial.RegisterValidatedResult(result);
            OimlInService.RegisterValidatedResult(result);
            NistAcceptance.RegisterValidatedResult(result);
            NistMaintenance.RegisterValidatedResult(result);
            CustomTolerance.RegisterValidatedResult(result);

            return result;
        }

        internal Result<Unit, IValidationState> AppendValidatedTolerancesToApply(Result<Unit, IValidationState> result)
        {
            // Covers the same six flags as the Register overloads but calls AppendValidatedResult
            // on each one. The result is returned unchanged for chaining.
            None.AppendValidatedResult(result);
            OimlInitial.AppendValidatedResult(result);
            OimlInService.AppendValidatedResult(result);
            NistAcceptance.AppendValidatedResult(result);
            NistMaintenance.AppendValidatedResult(result);
            CustomTolerance.AppendValidatedResult(result);

            return result;
        }

        internal TolerancesToApplyDto GetTolerancesDto()
        {
            // The arguments are positional, so their order must follow the DTO constructor's
            // parameter order. That order differs from the order the properties are declared in,
            // for example CustomTolerance comes second here.
            return new TolerancesToApplyDto(
                None,
                CustomTolerance,
                OimlInitial,
                OimlInService,
                NistAcceptance,
                NistMaintenance);
        }

        public Task<bool> Save(CancellationToken cancellationToken)
        {
            // Completes synchronously with true and does no saving work of its own.
            return Task.FromResult(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Managed cleanup runs only when called from Dispose(), not from a finalizer path.
                if (disposing)
                {
                    RemoveValidables(None, OimlInitial, OimlInService, NistAcceptance, NistMaintenance, CustomTolerance);
                    // Drops every domain event subscription held under this instance.
                    _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);
                }
                _disposed = true;
            }
            // The base class's Dispose is called on every call, including repeated ones, so its
            // own cleanup is not skipped.
            base.Dispose(disposing);
        }
    }
}

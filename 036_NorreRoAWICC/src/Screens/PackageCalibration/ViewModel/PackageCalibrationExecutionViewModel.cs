/*
 * Runs the execution step of a package calibration. Initialize must run first: it picks the mass
 * unit, then loads the indications for the current workflow state and wraps each one in a
 * factory-made view model in an observable list. Incoming nominal value and LMDC results reach the
 * matching indication by id through the Handle methods. Each loaded indication is registered with
 * the base class for validation and notification. It is unregistered and handed back to the
 * factory when the list is replaced or the model is disposed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Screens.CommonElements.Indications.Factories;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows.Extensions;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceUnitOfMeasures;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Queries.GetIndications;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using NorreRo.AWICC.Screens.PackageCalibration.ViewModel.OldIndications;

namespace NorreRo.AWICC.Screens.PackageCalibration.ViewModel
{
    public class PackageCalibrationExecutionViewModel: 
        HubValidableModel,
        IReadOnlyScreenElement
    {
        private readonly IRequestCourier _mediator;
        private readonly IIndicationViewModelFactory _indicationVmFactory;
        private readonly IDomainEventSubscriptionManager _eventSubscriptionManager;
        private readonly IWorkflowStateHook _workflowStateHook;
        private readonly PackageCalibrationValidationTranslations _validationTranslations;
        /// <summary>
        /// Maps each indication value type to its label. Only StandardWeights and TestLoad are
        /// present, so any other type in loaded data makes the lookup in LoadIndications throw
        /// KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<IndicationValueType, IChangeableString> _indicationLabels;
        private bool _disposed;
        /// <summary>
        /// Only Initialize sets this, and it is read when view models are built. It stays null if
        /// the unit query never succeeds.
        /// </summary>
        private string _massUnitOfMeasure;

        /// <summary>
        /// The same collection instance is kept for the model's whole life; it is only cleared and
        /// refilled.
        /// </summary>
        public ObservableCollection<PackageCalibrationIndicationViewModel> Indications { get; } = new ObservableCollection<PackageCalibrationIndicationViewModel>();

        public PackageCalibrationExecutionViewModel(
            ILogger logger,
            IRequestCourier mediator,
            IIndicationViewModelFactory indicationVmFactory,
            IDomainEventSubscriptionManager eventSubscriptionManager,
            IWorkflowStateHook workflowStateHook,
            PackageCalibrationTranslations translations,
            PackageCalibrationValidationTranslations validationTranslations
        ) : base(logger, validationTranslations)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _indicationVmFactory = indicationVmFactory ?? throw new ArgumentNullException(nameof(indicationVmFactory));
            _eventSubscriptionManager = eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
            _validationTranslations = validationTranslations ?? throw new ArgumentNullException(nameof(validationTranslations));

            _indicationLabels = new Dictionary<IndicationValueType, IChangeableString>
            {
                { IndicationValueType.StandardWeights, ChangeableString.Create<PackageCalibrationTranslations>(translations, t => t.StandardWeights) },
                { IndicationValueType.TestLoad, ChangeableString.Create<PackageCalibrationTranslations>(translations, t => t.TestLoad) },
            };
        }

        /// <summary>
        /// The unit query is waited on synchronously, and its result only decides whether the
        /// passed uom is stored; the returned read model is not used. For example, if that query
        /// fails, any earlier unit (or null) stays in effect for the view models built next.
        /// </summary>
        public async Task Initialize(string uom, CancellationToken cancellationToken)
        {
            var state = _workflowStateHook.GetState<ProgressScreenSubWorkflowState>();

            Result<DeviceUnitOfMeasuresReadModel, IValidationState> uomResult = 
                _mediator.Send<DeviceUnitOfMeasuresReadModel>(new GetDeviceUnitOfMeasuresQuery(), cancellationToken).GetAwaiter().GetResult();

            if (uomResult.IsSuccess)
                _massUnitOfMeasure = uom;

            // Finally hands over the result whether it succeeded or failed, so
            // InitializeIndications decides how to treat a failure.
            await _mediator
                .Send<IReadOnlyCollection<TestLoadCalibrationIndicationSummaryDto>>(new GetTestLoadCalibrationIndicationsQuery(state.ToDto()), cancellationToken)
                .Finally(result => InitializeIndications(result, cancellationToken))
                .ConfigureAwait(true);
        }

        private Task InitializeIndications(Result<IReadOnlyCollection<TestLoadCalibrationIndicationSummaryDto>, IValidationState> result, CancellationToken cancellationToken)
        {
            // On failure the error is registered for notification and the current indications stay
            // in place.
            if (result.IsFailure)
            {
                RegisterNotifiedResult(result);
                return Task.CompletedTask;
            }

            // Old view models are unregistered and released before loading, so a second Initialize
            // does not duplicate entries.
            DisposeIndications();

            return LoadIndications(result.Value, cancellationToken);
        }

        private Task LoadIndications(IReadOnlyCollection<TestLoadCalibrationIndicationSummaryDto> indications, CancellationToken cancellationToken)
        {
            foreach (var indication in indications)
            {
                // The label is chosen by value type, and every view model gets the same validation
                // translations.
                var viewModel = _indicationVmFactory.CreateForPackageCalibration(indication.Value, indication.State, _massUnitOfMeasure, _indicationLabels[indication.Value.ValueType], _validationTranslations);
                Indications.Add(viewModel);
                // The base class validates and notifies about the inner Indication, not about the
                // wrapper.
                AddValidables(viewModel.Indication);
                AddNotifiables(viewModel.Indication);
            }

            // All view models initialize concurrently. With no indications, WhenAll returns an
            // already completed task.
            return Task.WhenAll(Indications.Select(x => x.Initialize(cancellationToken)));
        }

        /// <summary>
        /// Returns false when no loaded indication has the event's id; a null event throws.
        /// </summary>
        internal bool HandleNominalValueChange(NominalValueIndicationValueChanged ev)
        {
            if (ev is null)
                throw new ArgumentNullException(nameof(ev));

            var indication = Indications.FirstOrDefault(x => x.IndicationId == ev.IndicationId);
            if (indication is null)
                return false;
            
            // Any error turns the value into a zero state carrying those errors. With no errors,
            // the event value is registered as a plain valid state; for example, no errors and a
            // value of 12.5 registers 12.5.
            indication.RegisterValidatedIndicationValue(ev.Errors.Any() 
                ? ValidationStateBuilder.Zero<RangedNumeric>().AppendErrors(ev.Errors) 
                : ValidationStateBuilder.Pure<RangedNumeric>(ev.Value));

            return true;
        }

        /// <summary>
        /// Uses the same id lookup as HandleNominalValueChange, but for a confirmed LMDC result.
        /// </summary>
        internal bool HandleLMDCValueChange(TestLoadCalibrationIndicationConfirmResultDto result)
        {
            if (result is null)
                throw new ArgumentNullException(nameof(result));

            var indication = Indications.FirstOrDefault(x => x.IndicationId == result.Id);
            if (indication is null)
                return false;

            // Tap runs its follow-up only when registering the set result succeeds. It then turns
            // that outcome into Error severity messages on the inner indication.
            indication.RegisterValidatedSetResult(ValidationStateBuilder.Pure(result))
                .Tap(c => indication.Indication.RegisterValidatedResult(indication.ToMessagesState(c, PRIRONOR.Certificates.DDD.Core.Application.Validation.ErrorSeverity.Error)));

            return true;
        }

        /// <summary>
        /// Only the indications loaded now are changed; ones loaded by a later Initialize are not
        /// affected by this call.
        /// </summary>
        public void SetReadOnly(bool value)
        {
            foreach (var indication in Indications)
            {
                indication.Indication.IsReadonly = value;
            }
        }

        /// <summary>
        /// Nothing is written here; the task is already completed with true.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Enables the capture of the ViewModels for each indication 
        /// </summary>
        /// <param name="standardWeights1">First <see cref="PackageCalibrationIndicationViewModel"/> for StandardWeights</param>
        /// <param name="testLoad1">First <see cref="PackageCalibrationIndicationViewModel"/> for testLoad</param>
        /// <param name="testLoad2">Second <see cref="PackageCalibrationIndicationViewModel"/> for testLoad</param>
        /// <param name="standardWeights2">Second <see cref="PackageCalibrationIndicationViewModel"/> for StandardWeights</param>
        public void Deconstruct(out PackageCalibrationIndicationViewModel standardWeights1, out PackageCalibrationIndicationViewModel testLoad1, 
            out PackageCalibrationIndicationViewModel testLoad2, out PackageCalibrationIndicationViewModel standardWeights2)
        {
            // First and Last give the two entries of each type in list order. With one entry of a
            // type, both outputs are the same object; with none, both are null.
            standardWeights1 = Indications.FirstOrDefault(x => x.ValueType == IndicationValueType.StandardWeights);
            standardWeights2 = Indications.LastOrDefault(x => x.ValueType == IndicationValueType.StandardWeights);
            testLoad1 = Indications.FirstOrDefault(x => x.ValueType == IndicationValueType.TestLoad);
            testLoad2 = Indications.LastOrDefault(x => x.ValueType == IndicationValueType.TestLoad);
        }

        /// <summary>
        /// Unregistering comes before Release so the base class keeps no view model that the
        /// factory has taken back. The list is empty afterwards.
        /// </summary>
        private void DisposeIndications()
        {
            foreach (var indication in Indications)
            {
                RemoveValidables(indication.Indication);
                RemoveNotifiables(indication.Indication);

                _indicationVmFactory.Release(indication);
            }

            Indications.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes the cleanup below run only once even if Dispose is called again,
            // while the base Dispose runs on every call.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Drops this instance's domain event subscriptions before its indications are
                    // released.
                    _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);

                    DisposeIndications();
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}

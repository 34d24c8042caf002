/*
 * Loads, holds and validates the four test-method choices for the method selection screen.
 * Initialize first fills the option lists from GetTestMethodsOptionsQuery. It then loads the
 * stored choices with GetTestMethodsQuery and registers that result on the four bound properties.
 * Last, it validates a DTO rebuilt from those properties. The same properties are registered as
 * validables in the constructor and removed in Dispose. SendTestMethodsUpdate and the
 * RegisterValidatedTestMethods overloads let callers send the current choices as
 * SetTestMethodsCommand and spread the returned result back onto the properties.
 */
namespace NorreRo.AWICC.Screens.MethodSelection.ViewModel
{
    using System;
    using System.Collections.ObjectModel;
    using System.Threading;
    using System.Threading.Tasks;
    using Castle.Core.Logging;
    using CSharpFunctionalExtensions;
    using MediatR;
    using NorreRo.Common.Application;
    using NorreRo.Engine;
    using NorreRo.Engine.ViewModels;
    using NorreRo.Engine.Workflow.Screen;
    using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetTestMethods;
    using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TestMethods;
    using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestMethods;
    using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestMethodsOptions;
    using PRIRONOR.Certificates.DDD.Core.Application.Base;
    using PRIRONOR.Certificates.DDD.Core.Domain;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.Shared.Types;
    using PRIRONOR.WPF.MVVM;
    using PRIRONOR.WPF.MVVM.ModelProperty;

    /// <summary>
    /// The view model for the test methods to use in the ViewModel.
    /// </summary>
    public class TestMethodsViewModel : HubValidableModel, IScreenElement
    {
        private readonly IRequestCourier _mediator;
        private readonly IDomainEventSubscriptionManager _eventSubscriptionManager;
        private readonly IDataValidator<TestMethodsDto> _dataValidator;
        private readonly MethodSelectionTranslations _translations;
        /// <summary>
        /// Guards Dispose so the validables are removed and subscriptions dropped only on the first
        /// call.
        /// </summary>
        private bool _disposed = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="TestMethodsViewModel"/> class.
        /// </summary>
        /// <param name="logger">The logger to use with the Actions.</param>
        /// <param name="mediator">The mediator where send the request.</param>
        /// <param name="eventSubscriptionManager">The event subscription manager.</param>
        /// <param name="translations">Injected Test Method Selection View Translations.</param>
        /// <param name="dataValidator">The data validator.</param>
        /// <param name="validationsTranslations">Injected MethodSelectionValidationsTranslations resource.</param>
        public TestMethodsViewModel(ILogger logger, IRequestCourier mediator, IDomainEventSubscriptionManager eventSubscriptionManager, MethodSelectionTranslations translations, IDataValidator<TestMethodsDto> dataValidator, MethodSelectionValidationsTranslations validationsTranslations)
            : base(logger, validationsTranslations)
        {
            // Every dependency is checked eagerly, so a missing registration fails at construction
            // rather than on first use.
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _eventSubscriptionManager = eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _dataValidator = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));
            // Each property gets the validation translations so its own validation messages can be
            // shown, and NotifyAllChanges is passed to every one of the four.
            IndicationCollectMethod = new ViewModelPropertyEx<string>(
                    nameof(IndicationCollectMethod),
                    validationsTranslations,
                    ViewModelPropertyOptions.NotifyAllChanges);
            UseNonAWIControlInstrument = new ViewModelPropertyEx<bool>(
                    nameof(UseNonAWIControlInstrument),
                    validationsTranslations,
                    ViewModelPropertyOptions.NotifyAllChanges);
            LaneTestLoad = new ViewModelPropertyEx<int?>(
                    nameof(LaneTestLoad),
                    validationsTranslations,
                    ViewModelPropertyOptions.NotifyAllChanges);
            ConveyorTestLoad = new ViewModelPropertyEx<Lockable<int?>>(
                    nameof(ConveyorTestLoad),
                    validationsTranslations,
                    ViewModelPropertyOptions.NotifyAllChanges);

            // Hands the four properties to the base validable model so their validation state is
            // tracked together; Dispose removes the same four in the same order.
            AddValidables(IndicationCollectMethod, UseNonAWIControlInstrument, LaneTestLoad, ConveyorTestLoad);
        }

        /// <summary>
        /// Gets the list of indication collect method options.
        /// </summary>
        public ObservableCollection<ChangeableOptionItem<string>> IndicationCollectMethodOptions { get; } = new ObservableCollection<ChangeableOptionItem<string>>();

        /// <summary>
        /// Gets the list of options to use non-AWI control instrument.
        /// </summary>
        public ObservableCollection<ChangeableOptionItem<bool>> UseNonAWIOptions { get; } = new ObservableCollection<ChangeableOptionItem<bool>>();

        /// <summary>
        /// Gets the list of permitted lane test loads.
        /// </summary>
        public ObservableCollection<int?> LaneTestLoadOptions { get; } = new ObservableCollection<int?>();

        /// <summary>
        /// Gets the list of permitted conveyor test loads.
        /// </summary>
        public ObservableCollection<Lockable<int?>> ConveyorTestLoadOptions { get; } = new ObservableCollection<Lockable<int?>>();

        /// <summary>
        /// Gets the indication collect method.
        /// </summary>
        public ViewModelPropertyEx<string> IndicationCollectMethod { get; }

        /// <summary>
        /// Gets the value to indicate if use non-AWI control instrument method.
        /// </summary>
        public ViewModelPropertyEx<bool> UseNonAWIControlInstrument { get; }

        /// <summary>
        /// Gets the lane test instrument load.
        /// </summary>
        public ViewModelPropertyEx<int?> LaneTestLoad { get; }

        /// <summary>
        /// Gets the conveyor test instrument load.
        /// </summary>
        public ViewModelPropertyEx<Lockable<int?>> ConveyorTestLoad { get; }

        /// <inheritdoc/>
        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // The order matters: option lists are filled before values are registered, and
            // validation runs last on a DTO built from the properties after the loaded result was
            // registered on them. ConfigureAwait(true) keeps each continuation on the captured
            // context, which the bound ObservableCollections need when they are changed.
            await InitializeTestMethodsOptions(cancellationToken).ConfigureAwait(true);
            await InitializeTestMethods(cancellationToken).ConfigureAwait(true);
            await ValidateTestMethods(cancellationToken).ConfigureAwait(true);
        }

        private async Task InitializeTestMethodsOptions(CancellationToken cancellationToken)
        {
            // Tap runs PopulateTestMethodsOptions only for a successful result; on failure the
            // lists keep their previous contents and the result is discarded.
            var result = await _mediator.Send(new GetTestMethodsOptionsQuery(), cancellationToken)
                                        .Tap(PopulateTestMethodsOptions)
                                        .ConfigureAwait(true);
        }

        private async Task InitializeTestMethods(CancellationToken cancellationToken)
        {
            // Finally passes the result through RegisterValidatedTestMethods whether it succeeded
            // or failed, so a failed load still reaches the properties as validation state.
            var result = await _mediator.Send(new GetTestMethodsQuery(), cancellationToken)
                                        .Finally(RegisterValidatedTestMethods)
                                        .ConfigureAwait(true);
        }

        private void PopulateTestMethodsOptions(TestMethodsOptionsDto options)
        {
            // Each list is cleared before refilling, so calling this again replaces the options
            // instead of duplicating them.
            IndicationCollectMethodOptions.Clear();
            foreach (var dto in options.IndicationCollectMethodsOptions)
            {
                IndicationCollectMethodOptions.Add(new ChangeableOptionItem<string>(dto, _translations.GetChangeable(dto)));
            }

            UseNonAWIOptions.Clear();
            // The yes/no choices are fixed here and do not come from the DTO: false is shown as No
            // and true as Yes.
            UseNonAWIOptions.Add(new ChangeableOptionItem<bool>(false, ChangeableString.Create(_translations, t => t.No)));
            UseNonAWIOptions.Add(new ChangeableOptionItem<bool>(true, ChangeableString.Create(_translations, t => t.Yes)));

            LaneTestLoadOptions.Clear();
            foreach (var load in options.LaneTestLoadOptions)
            {
                LaneTestLoadOptions.Add(load);
            }

            ConveyorTestLoadOptions.Clear();
            foreach (var load in options.ConveyorTestLoadOptions)
            {
                ConveyorTestLoadOptions.Add(load);
            }
        }

        internal Task<Result<TestMethodsDto, IValidationState>> SendTestMethodsUpdate(CancellationToken cancellationToken)
        {
            // Builds the DTO from the current property values at call time and leaves the returned
            // result to the caller, for example to pass to RegisterValidatedTestMethods.
            return _mediator.Send(new SetTestMethodsCommand(GetTestMethodsDto()), cancellationToken);
        }

        /// <summary>
        /// Overload for results that carry a DTO: each property receives the same result with a
        /// selector that picks out its own field.
        /// </summary>
        internal Result<TestMethodsDto, IValidationState> RegisterValidatedTestMethods(Result<TestMethodsDto, IValidationState> result)
        {
            IndicationCollectMethod.RegisterValidatedResult(result, methods => methods.IndicationCollectMethod);
            UseNonAWIControlInstrument.RegisterValidatedResult(result, methods => methods.UseNonAWIControlInstrument);
            LaneTestLoad.RegisterValidatedResult(result, methods => methods.LaneTestLoad);
            ConveyorTestLoad.RegisterValidatedResult(result, methods => methods.ConveyorTestLoad);

            return result;
        }

        /// <summary>
        /// Overload for results without data: every property receives the same validation state and
        /// no field selector.
        /// </summary>
        internal Result<Unit, IValidationState> RegisterValidatedTestMethods(Result<Unit, IValidationState> result)
        {
            IndicationCollectMethod.RegisterValidatedResult(result);
            UseNonAWIControlInstrument.RegisterValidatedResult(result);
            LaneTestLoad.RegisterValidatedResult(result);
            ConveyorTestLoad.RegisterValidatedResult(result);
            return result;
        }

        /// <summary>
        /// Used only as the Finally step of ValidateTestMethods, where each property gets
        /// AppendValidatedResult instead of RegisterValidatedResult.
        /// </summary>
        private Result<Unit, IValidationState> AppendValidatedTestMethods(Result<Unit, IValidationState> result)
        {
            IndicationCollectMethod.AppendValidatedResult(result);
            UseNonAWIControlInstrument.AppendValidatedResult(result);
            LaneTestLoad.AppendValidatedResult(result);
            ConveyorTestLoad.AppendValidatedResult(result);
            return result;
        }

        internal TestMethodsDto GetTestMethodsDto()
        {
            // Reads the current values through the explicit conversions of ViewModelPropertyEx;
            // the conveyor load is unwrapped twice, from the property and then from the Lockable.
            var indicationCollectMethod = (string)IndicationCollectMethod;
            var useNonAWIControlInstrument = (bool)UseNonAWIControlInstrument;
            var laneTestLoad = (int?)LaneTestLoad;
            var conveyorTestLoad = ConveyorTestLoad?.Value.Value;
            return new TestMethodsDto(indicationCollectMethod, useNonAWIControlInstrument, laneTestLoad, conveyorTestLoad);
        }

        internal Task<Result<Unit, IValidationState>> ValidateTestMethods(CancellationToken cancellationToken)
        {
            // The DTO is a snapshot; edits made after this line are not part of this validation.
            var dto = GetTestMethodsDto();
            // Finally appends the validator's outcome to the properties whether validation passed
            // or failed, and the same result is returned to the caller.
            return _dataValidator.ValidateAsync(dto, cancellationToken)
                                 .Finally(AppendValidatedTestMethods);
        }

        /// <summary>
        /// Saves the data.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>A <see cref="Task"/> that contains true if successfully.</returns>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs only when disposing is true and only once, but base.Dispose is
            // called on every invocation.
            if (!_disposed)
            {
                if (disposing)
                {
                    RemoveValidables(IndicationCollectMethod, UseNonAWIControlInstrument, LaneTestLoad, ConveyorTestLoad);
                    // Drops every domain-event subscription the manager holds for this instance.
                    _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}

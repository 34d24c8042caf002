/*
 * Holds one numeric indication on screen, shared by subclasses that supply confirmation and
 * range-switch behaviour through the abstract members. Construction checks its inputs and copies
 * id, value and position from the DTO. It reads the progress sub-workflow state once, builds the
 * editable numeric property, and registers that property for validation and notification. The
 * overload taking an IndicationStateDto also applies the manual-edit, confirmation and range
 * flags. Later validated values come back through RegisterValidatedIndicationValue, and Dispose
 * undoes the registration once.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Screens.CommonElements.Indications
{
    /// <summary>
    /// Base class for BalanceIndicationViewModel and WeightIndicationViewModel, includes common properties and methods.
    /// </summary>
    public abstract class IndicationViewModel : IndicationViewModelBase
    {
        #region Fields

        private readonly IRequestCourier _mediator;

        /// <summary>
        /// Makes Dispose idempotent, so the Remove calls below run at most once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Each command is built on first access and cached here, so every binding gets the same
        /// instance.
        /// </summary>
        private RelayAsyncCommand<decimal?> _confirmPreviousIndicationsCommand;
        private RelayAsyncCommand<decimal?> _confirmCommand;
        private RelayAsyncCommand _increaseRangeCommand;
        private RelayAsyncCommand _decreaseRangeCommand;

        #endregion Fields

        #region Properties

        protected abstract Task ConfirmPreviousIndications(CancellationToken cancellationToken);

        protected abstract Task Confirm(decimal? value);

        /// <summary>
        /// The command parameter is ignored and a default token is passed, so this command cannot
        /// cancel the confirmation.
        /// </summary>
        public ICommand ConfirmPreviousIndicationsCommand =>
            _confirmPreviousIndicationsCommand ?? (_confirmPreviousIndicationsCommand =
                new RelayAsyncCommand<decimal?>(value => ConfirmPreviousIndications(default), _ => true));

        public abstract AwiccTestType AwiccTestType { get; }

        protected internal Guid IndicationId { get; protected set; }

        /// <summary>
        /// Latest ranged value, replaced on each successful RegisterValidatedIndicationValue.
        /// </summary>
        protected internal RangedNumeric NumericIndication { get; set; }

        internal DateTimeOffset ConfirmTimestamp { get; set; }

        public int Position { get; internal set; }

        /// <summary>
        /// Label for Indication (example : CMTL for balance)
        /// </summary>
        public IChangeableString Label { get; }

        public NumericViewModelPropertyEx<decimal> Indication { get; }

        public string UnitOfMeasure { get; private set; }

        public ViewModelProperty<bool> IsConfirmed { get; } = new ViewModelProperty<bool>();

        /// <summary>
        /// The bound value is passed straight to Confirm, and the command can always execute.
        /// </summary>
        public ICommand ConfirmCommand =>
            _confirmCommand ?? (_confirmCommand =
                new RelayAsyncCommand<decimal?>(value => Confirm(value), _ => true));

        public bool CanIncreaseRange { get; protected set; }

        /// <summary>
        /// The predicate reads CanIncreaseRange at each query, so it reflects whatever the
        /// constructor or a subclass last set.
        /// </summary>
        public ICommand IncreaseRangeCommand =>
            _increaseRangeCommand ?? (_increaseRangeCommand = 
                new RelayAsyncCommand(IncreaseRange, () => CanIncreaseRange));

        protected abstract Task IncreaseRange();

        public bool CanDecreaseRange { get; protected set; }

        public ICommand DecreaseRangeCommand =>
             _decreaseRangeCommand ?? (_decreaseRangeCommand =
                 new RelayAsyncCommand(DecreaseRange, () => CanDecreaseRange));

        protected abstract Task DecreaseRange();

        public ViewModelProperty<bool?> ManualEditEnabled { get; } = new ViewModelProperty<bool?>();

        public ViewModelProperty<bool> DirectConnectionEnabled { get; } = new ViewModelProperty<bool>();

        public ICommand GetDeviceReadingCommand { get; }

        protected ProgressScreenSubWorkflowState State { get; set; }

        #endregion Properties

        #region Constructors

        protected IndicationViewModel(
            IndicationDto dto,
            string unitOfMeasure,
            IChangeableString label,
            Translation translations,
            Castle.Core.Logging.ILogger logger,
            IRequestCourier mediator,
            IWorkflowStateHook workflowStateHook)
            : base(logger, translations)
        {
            if (null == dto)
                throw new ArgumentNullException(nameof(dto));

            if (null == translations)
                throw new ArgumentNullException(nameof(translations));

            if (null == workflowStateHook)
                throw new ArgumentNullException(nameof(workflowStateHook));

            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));

            UnitOfMeasure = unitOfMeasure;
            IndicationId = dto.Id;
            NumericIndication = dto.Value;
            // The state is read once here and not looked up again.
            State = workflowStateHook.GetState<ProgressScreenSubWorkflowState>();
            Position = dto.Position;
            Label = label;

            // Accepts validation errors for the Value property whose first attribute equals this
            // IndicationId, or that carry no attribute. A null or empty attribute list falls
            // through to true, but an error tagged with another indication's Guid is rejected.
            Indication = new NumericViewModelPropertyEx<decimal>(err =>
                err.PropertyName == nameof(Indication.Value) && (err.Attributes?.FirstOrDefault()?.Equals(IndicationId) ?? true),
                translations)
            {
                // All clipping is off, so values outside min/max are kept as entered rather than
                // snapped to a bound.
                ClipValueToMinMax = false,
                ClipValueToMin = false,
                ClipValueToMax = false,
                Value = dto.Value,
                Increment = dto.Value.IncrementDeltaStep ?? default,
                Decrement = dto.Value.DecrementDeltaStep ?? default,
                FormatString = dto.Value.Format
            };

            // Dispose reverses this registration.
            AddValidables(Indication);
            AddNotifiables(Indication);
        }

        protected IndicationViewModel(
            IndicationDto dto,
            IndicationStateDto state,
            string unitOfMeasure,
            IChangeableString label,
            Translation translations,
            Castle.Core.Logging.ILogger logger,
            IRequestCourier mediator,
            IWorkflowStateHook workflowStateHook)
            : this(dto, unitOfMeasure, label, translations, logger, mediator, workflowStateHook)
        {
            if (null == state)
                throw new ArgumentNullException(nameof(state));

            // Only this overload sets the flags, so with the other constructor they keep their
            // defaults (null, false, false, false).
            ManualEditEnabled.Value = state.ManualEditable;
            IsConfirmed.Value = state.ConfirmationState.Confirmed;
            CanDecreaseRange = state.RangeSwitchState.CanUsePreviousRangeReadability;
            CanIncreaseRange = state.RangeSwitchState.CanUseNextRangeReadability;
        }

        #endregion Constructors

        #region Members

        /// <summary>
        /// Tap runs only on success and updates the steps, format and NumericIndication before the
        /// value is registered. On failure those stay unchanged, but the result is still handed to
        /// Indication so its error state is recorded. The display uses RoundedValue, and the same
        /// result is returned for chaining.
        /// </summary>
        internal virtual Result<RangedNumeric, IValidationState> RegisterValidatedIndicationValue(
            Result<RangedNumeric, IValidationState> result)
        {
            result.Tap(indication =>
            {
                Indication.Increment = indication.IncrementDeltaStep ?? default;
                Indication.Decrement = indication.DecrementDeltaStep ?? default;
                Indication.FormatString = indication.Format;
                NumericIndication = indication;
            });
            Indication.RegisterValidatedResult(result, indication => indication.RoundedValue, ValueChangeEvents.ValueController);
            return result;
        }

        #endregion Members

        #region Event triggers

        /// <summary>
        /// Managed cleanup happens only when disposing is true. base.Dispose is still called on
        /// every invocation, including repeated ones.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    RemoveValidables(Indication);
                    RemoveNotifiables(Indication);
                }
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion Event triggers
    }
}

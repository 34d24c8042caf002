/*
 * Package-calibration test-load editor: sets up the base test-load editing with a
 * package-calibration set command and the selected weight sets. Loads are rounded either by the
 * base or, when NAWI is on, by a NAWI rounding query. A suggested load is kept current by
 * nominal-value change events. The entered load, the suggestion, the conveyor number, the used
 * weights and the unit are validated together by a separate validator. Initialize subscribes the
 * event handler and records the unit and NAWI flag, and Dispose removes every subscription made
 * for this instance.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.AWICC.Screens.CommonElements.TestLoad;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows.Extensions;
using NorreRo.Common.Application;
using NorreRo.CommonUi.Screens.TestLoadLookup;
using NorreRo.Engine.Integration;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Queries.GetNAWIRoundedTestLoadValue;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.SetPackageCalibration;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Events;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.State;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Domain.General;
using PRIRONOR.Certificates.Shared.Infrastructure.WeightSets;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.TD.Contracts.Devices.Converters;
using PRIRONOR.TD.Contracts.Devices.Enums;
using Unit = MediatR.Unit;

namespace NorreRo.AWICC.Screens.PackageCalibration.ViewModel;

public sealed class PackageCalibrationTestLoadViewModel
    : TestAwiccTestLoadViewModel
{
    private readonly ProgressScreenSubWorkflowState _state;
    /// <summary>
    /// Checks the whole package calibration at once, separately from the base's per-load validator.
    /// </summary>
    private readonly IDataValidator<PackageCalibrationValidationDto> _nominalWeightValidator;
    /// <summary>
    /// Makes the unsubscribe step in Dispose run at most once per instance.
    /// </summary>
    private bool _disposed;
    /// <summary>
    /// Chooses the rounding path in GetRoundedLoad; stays false until Initialize sets it.
    /// </summary>
    private bool _useNAWI;
    /// <summary>
    /// Unit text as given to Initialize, passed as is into the nominal validation DTO.
    /// </summary>
    private string? _uomString;

    /// <summary>
    /// Uses the test-load calibration state's shared filter to decide which validation errors
    /// belong to the test load.
    /// </summary>
    protected override Func<ValidationError, bool> TestLoadErrorsFilter
        => TestLoadCalibrationState.TestLoadErrorsFilter;

    /// <summary>
    /// Set from nominal-value change events and sent alongside the entered load to the nominal
    /// validation.
    /// </summary>
    internal RangedNumeric SuggestedTestLoad { get; set; }

    public PackageCalibrationTestLoadViewModel(
        PackageCalibrationTestLoadValidationTranslations translations,
        Castle.Core.Logging.ILogger logger,
        IDataValidator<LoadCandidate> dataValidator,
        IDataValidator<PackageCalibrationValidationDto> nominalWeightValidator,
        IWorkflowStateHook workflowStateHook,
        ITestLoadLookupDialogService visualizationService,
        IWeightSelectionService weightSelectionProvider,
        PRIRONOR.Certificates.Common.Utils.IWeightUnitConversion weightUnitConversion,
        ITestLoadLookupWorkspaceFactory lookupWorkspaceFactory,
        IAnyEventSubscriptionManager eventSubscriptionManager,
        IPrecisionProvider precisionProvider,
        IRequestCourier mediator)
        : base(
            translations,
            logger,
            dataValidator,
            visualizationService,
            weightSelectionProvider,
            weightUnitConversion,
            lookupWorkspaceFactory,
            eventSubscriptionManager,
            precisionProvider,
            workflowStateHook,
            mediator
        )
    {
        // Checked explicitly because GetState is called on the hook just below.
        if (workflowStateHook == null)
            throw new ArgumentNullException(nameof(workflowStateHook));

        _state = workflowStateHook.GetState<ProgressScreenSubWorkflowState>();

        _nominalWeightValidator = nominalWeightValidator
            ?? throw new ArgumentNullException(nameof(nominalWeightValidator));
    }

    public async Task Initialize(
        string uom,
        bool useNAWI,
        CancellationToken cancellationToken)
    {
        // The unit, the subscription and the NAWI flag are all in place before the base
        // initialization is awaited.
        _uomString = uom;
        EventSubscriptionManager
            .Subscribe<NotifyNominalValueChanged>(
                this,
                NominalValueChanged
            );
        _useNAWI = useNAWI;
        // The returned bool is not read, so a unit text the converter does not recognize continues
        // with uomEnum at the enum's default value.
        MassUnitOfMeasureConverter.Instance
            .TryConvertToEnum(uom, out var uomEnum);

        // Starts from a package calibration command built from the current state with an empty
        // test load candidate, plus the query for the selected weight sets.
        await Initialize(
                uomEnum,
                new SetPackageCalibrationCommand(State.ToDto())
                {
                    TestLoad = new TestLoadCandidate()
                },
                new GetSelectedWeightSetsQuery(),
                cancellationToken
            )
            .ConfigureAwait(true);
    }

    protected override async Task<decimal?> GetRoundedLoad(decimal? load, CancellationToken cancellationToken)
    {
        // Without NAWI the base rounding applies; with it the courier answers a NAWI rounding
        // query.
        if (_useNAWI is false)
        {
            return await base.GetRoundedLoad(load, cancellationToken)
                .ConfigureAwait(false);
        }
        return await GetNAWIRoundedLoad(load, cancellationToken)
            .ConfigureAwait(false);
    }

    private async Task<decimal?> GetNAWIRoundedLoad(decimal? load, CancellationToken cancellationToken)
    {
        // A failed query yields zero instead of an error, so a load of 12.3 whose rounding query
        // fails becomes 0.
        var roundedLoad = await RequestCourier
        .Send(new GetNAWIRoundedTestLoadValueQuery(load), cancellationToken)
        .Match(
            s => s,
            f => decimal.Zero
        )
        .ConfigureAwait(false);

        return roundedLoad;
    }

    protected override string TestType
        => AwiccTestType.PackageCalibration.Name;

    /// <summary>
    /// Shows the given load, then locks or unlocks it: a locked load refuses a set, so the load is
    /// set while unlocked.
    /// </summary>
    public void SetTestLoad(TestLoadDto dto, bool isReadOnly)
    {
        IsReadonly = false;
        SetTestLoad(dto, ValueChangeEvents.Default);
        IsReadonly = isReadOnly;
    }

    internal async Task<Result<Unit, IValidationState>> ValidateNominalValue(CancellationToken cancellationToken)
    {
        // Combines the entered load, the suggested load, the conveyor number from the test id, the
        // used weights and the unit into one DTO for the validator.
        var dto = new PackageCalibrationValidationDto
        {
            TestLoad = TestLoad.TestLoad,
            SuggestedTestLoad = SuggestedTestLoad,
            ConveyorNumber = State.TestId.ConveyorNumber,
            UsedWeights = TestLoad.UsedWeights,
            UnitOfMeasure = _uomString
        };

        // A failure carries the validation state; a success carries only Unit.
        var weightValidation = await _nominalWeightValidator.ValidateAsync(dto, cancellationToken).ConfigureAwait(false);
        return weightValidation;
    }

    private Task NominalValueChanged(
        NotifyNominalValueChanged evt,
        CancellationToken ct)
    {
        // A null event is ignored. Otherwise the nominal value is set on the suggested load with
        // false as the second argument, and the outcome, wrapped as a success, goes to
        // RegisterValidatedTestLoad.
        if (evt is not null)
        {
            ValidationStateBuilder.Pure()
                .Map(_ => SuggestedTestLoad.Set(evt.NominalValue, false))
                .Finally(RegisterValidatedTestLoad);
        }
        // All work is synchronous, so the handler returns an already completed task.
        return Task.CompletedTask;
    }

    protected override void Dispose(bool disposing)
    {
        if (!_disposed)
        {
            if (disposing)
            {
                // Only the disposing path removes the subscriptions that Initialize made for this
                // instance.
                EventSubscriptionManager.UnsubscribeAllSubscriptions(this);
            }

            _disposed = true;
        }

        // The base disposal runs on every call, including repeated ones.
        base.Dispose(disposing);
    }
}

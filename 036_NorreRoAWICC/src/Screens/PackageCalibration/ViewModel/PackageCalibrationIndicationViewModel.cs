/*
 * Package-calibration indication editor: turns an entered or audited indication value into set
 * commands sent through the request courier, then feeds the returned confirm result back into the
 * indication's validation messages. Plain edits go through SendSetCommand. Audited edits wrap the
 * same set command with a reason, and both build it from the indication id, the current range id
 * and the current state. RegisterValidatedSetResult processes a send's result, and ToMessagesState
 * turns the result's messages into a validation state. ToSummaryDto snapshots the current value,
 * confirmation and range-switch flags.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.AWICC.Screens.PackageCalibration.ViewModel.OldIndications;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows.Extensions;
using NorreRo.CommonUi.Screens.AuditabilityDialog.V2;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.SetAuditedIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.SetIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.PackageCalibration.ViewModel;

public sealed class PackageCalibrationIndicationViewModel 
    : AuditedIndicationViewModel<
        TestLoadCalibrationIndicationConfirmResultDto,
        TestLoadCalibrationIndicationConfirmResultDto
    >
{
    /// <summary>
    /// Kept as a field so this class can send its own set and audited-set commands; the constructor
    /// rejects null.
    /// </summary>
    private readonly IRequestCourier _mediator;

    /// <summary>
    /// Taken from the constructor's DTO and carried unchanged into the summary built by
    /// ToSummaryDto.
    /// </summary>
    internal IndicationValueType ValueType { get; }

    public override AwiccTestType AwiccTestType
        => AwiccTestType.PackageCalibration;

    public PackageCalibrationIndicationViewModel(
        TestLoadCalibrationIndicationDto dto,
        IndicationStateDto state,
        string unitOfMeasure,
        IChangeableString label,
        Translation translations,
        Castle.Core.Logging.ILogger logger,
        IRequestCourier mediator,
        IWorkflowStateHook workflowStateHook,
        IVisualizationService visualizationService,
        IAuditabilityDialogFactory auditabilityDialogFactory,
        NorreRo.AWICC.Screens.CommonElements.Audit.AwiccAuditabilityDialogTranslations auditabilityDialogTranslations
    ) : base(
        dto,
        state,
        unitOfMeasure,
        label,
        translations,
        logger,
        mediator,
        workflowStateHook,
        visualizationService,
        auditabilityDialogFactory,
        auditabilityDialogTranslations
    )
    {
        // The base also receives the courier, but this reference is the one used by SendSetCommand
        // and SendSetAuditCommand.
        _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
        ValueType = dto?.ValueType;
    }

    protected override Task<Result<TestLoadCalibrationIndicationConfirmResultDto, IValidationState>> SendSetCommand(decimal value)
    {
        // The task completes with the courier's result unchanged, whether it is a confirm result
        // or a validation failure.
        return _mediator.Send(CreateSetCommand(value));
    }

    protected override Task<Result<TestLoadCalibrationIndicationConfirmResultDto, IValidationState>> SendSetAuditCommand(RangedNumeric value, string reason)
    {
        // An audited change sends the same set command as a plain edit, built from the ranged
        // numeric's original value, wrapped together with the reason.
        return _mediator.Send(new SetAuditedIndicationCommand(CreateSetCommand(value.OriginalValue), reason));
    }

    protected internal override Result<TestLoadCalibrationIndicationConfirmResultDto, IValidationState> RegisterValidatedSetResult(
        Result<TestLoadCalibrationIndicationConfirmResultDto, IValidationState> result)
    {
        // Finally hands the whole result, success or failure, to
        // RegisterValidatedValueChangeResult and continues with what that returns. Tap then runs
        // only on a success and pushes the confirm result's messages onto the indication.
        return result
            .Finally(RegisterValidatedValueChangeResult)
            .Tap(summary =>
            {
                Indication.RegisterNotifiedResult(
                    ToMessagesState(summary)
                );
            });
    }

    internal override Result<RangedNumeric, IValidationState> RegisterValidatedIndicationValue(Result<RangedNumeric, IValidationState> result)
    {
        // A failure is replaced by ValidationStateBuilder.Zero instead of reaching the base only
        // when the indication is already invalid and none of the errors passes its filter; a null
        // filter counts as no match. Example: an invalid indication with two errors the filter
        // rejects gets Zero, while one matching error sends the result to the base.
        if (result.IsFailure
            && Indication.IsValid is false
            && result.Error.ToErrors().Any(x => Indication.Filter?.Invoke(x) ?? false) is false)
        {
            return ValidationStateBuilder.Zero<RangedNumeric>();
        }
        return base.RegisterValidatedIndicationValue(result);
    }

    /// <summary>
    /// Every set command carries the indication id, the value, the numeric indication's current
    /// range id and the current state as a DTO.
    /// </summary>
    private SetIndicationCommand CreateSetCommand(decimal value)
        => new(IndicationId, value, NumericIndication.RangeId, State.ToDto());

    /// <summary>
    /// This indication has nothing earlier to confirm, so an already completed task is returned.
    /// </summary>
    protected override Task ConfirmPreviousIndications(CancellationToken cancellationToken)
        => Task.CompletedTask;

    public TestLoadCalibrationIndicationSummaryDto ToSummaryDto()
    {
        // The value is rebuilt from the current indication value and step sizes with no min, max
        // or range id, and GetValueOrDefault yields the default if Create fails. An unset
        // manual-edit flag becomes false, range-switch flags come from CanIncreaseRange and
        // CanDecreaseRange, and Messages stays null.
        return new TestLoadCalibrationIndicationSummaryDto(
            Value: new TestLoadCalibrationIndicationDto(
                ValueType,
                new IndicationDto(
                    Id: IndicationId,
                    Value: RangedNumeric
                        .Create(
                            originalValue: Indication.Value,
                            min: null,
                            max: null,
                            incrementDeltaStep: Indication.Increment,
                            decrementDeltaStep: Indication.Decrement,
                            rangeId: null
                        )
                        .GetValueOrDefault(),
                    Position: Position
                )
            ),
            State: new IndicationStateDto(
                ManualEditable: ManualEditEnabled.Value.GetValueOrDefault(),
                ConfirmationState: new IndicationConfirmationStateDto(
                    Confirmed: IsConfirmed.Value,
                    Timestamp: ConfirmTimestamp
                ),
                RangeSwitchState: new IndicationRangeSwitchStateDto(
                    CanUseNextRangeReadability: CanIncreaseRange(),
                    CanUsePreviousRangeReadability: CanDecreaseRange()
                )
            ),
            Messages: null
        );
    }

    /// <summary>
    /// Keeps only messages at or above minSeverity, which is the enum's default unless given. Each
    /// is re-created as a validation error with this indication's label appended to its attributes,
    /// and the Error of the built result is returned as the state.
    /// </summary>
    internal IValidationState ToMessagesState(
        TestLoadCalibrationIndicationConfirmResultDto result,
        ErrorSeverity minSeverity = default)
        => ValidationStateBuilder
            .Zero()
            .AppendErrors(
                result.Messages
                    .Where(x => x.Severity >= minSeverity)
                    .Select(
                        x => ValidationError.Create(
                            propertyName: x.PropertyName,
                            errorMessage: x.ErrorMessage,
                            errorCode: x.ErrorCode,
                            attemptedValue: x.AttemptedValue,
                            severity: x.Severity,
                            attributes: [.. x.Attributes, Label]
                        )
                    )
            ).Error;
}

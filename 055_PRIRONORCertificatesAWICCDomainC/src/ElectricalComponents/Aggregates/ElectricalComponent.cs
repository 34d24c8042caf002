/*
 * Builds the electrical component aggregate from an unvalidated candidate in two phases. Create
 * first runs Validate over every part of the candidate, then calls the private constructor only if
 * validation succeeded. The constructor unwraps each value object's Create result directly, so it
 * depends on that prior validation. The system control type decides which optional parts are
 * filled.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Aggregates;

public class ElectricalComponent : AggregateRoot<string>
{
    public ValueObjects.Ipc Ipc { get; init; }
    public ValueObjects.Rtc Rtc { get; init; }
    public LoadCell LoadCell { get; init; }
    public Motor Motor { get; init; }
    public Terminal Terminal { get; init; }
    public SystemControlType SystemControlType { get; init; }
    public JunctionBox JunctionBox { get; init; }

    private ElectricalComponent()
    {
    }

    /// <summary>
    /// Each Create(...).Value here assumes success; on a failed Result, CSharpFunctionalExtensions
    /// throws when Value is read, so this constructor must only be reached through Create.
    /// </summary>
    private ElectricalComponent(ElectricalComponentCandidate electricalComponentCandidate)
    {
        this.LoadCell = ValueObjects.LoadCell.Create(electricalComponentCandidate.LoadCell).Value;
        this.Motor = ValueObjects.Motor.Create(electricalComponentCandidate.Motor).Value;
        this.SystemControlType = ValueObjects.SystemControlType.Create(electricalComponentCandidate.SystemControl.Type).Value;

        // For IpcRtc only Ipc and Rtc are set, and for Terminal only Terminal is set. For any
        // other type all three stay null.
        if (this.SystemControlType == ValueObjects.SystemControlType.IpcRtc)
        {
            this.Ipc = ValueObjects.Ipc.Create(electricalComponentCandidate.Ipc, electricalComponentCandidate.SystemControl.Type).Value;
            this.Rtc = ValueObjects.Rtc.Create(electricalComponentCandidate.Rtc, electricalComponentCandidate.SystemControl.Type).Value;
        }
        else if (this.SystemControlType == ValueObjects.SystemControlType.Terminal)
        {
            this.Terminal = ValueObjects.Terminal.Create(electricalComponentCandidate.Terminal, electricalComponentCandidate.SystemControl.Type).Value;
        }

        this.JunctionBox = ValueObjects.JunctionBox.Create(electricalComponentCandidate.JunctionBox).Value;
    }

    /// <summary>
    /// A null candidate throws rather than producing a failed result, and Validate repeats this
    /// check for direct callers.
    /// </summary>
    public static Result<ElectricalComponent, IValidationState> Create(ElectricalComponentCandidate electricalComponentCandidate)
    {
        if (electricalComponentCandidate == null)
            throw new ArgumentNullException(nameof(electricalComponentCandidate));

        var validationState = Validate(electricalComponentCandidate);
        // Map invokes the constructor only when validation succeeded; otherwise the validation
        // state is returned unchanged as the failure.
        return validationState.Map(() => new ElectricalComponent(electricalComponentCandidate));
    }

    public static Result<Unit, IValidationState> Validate(ElectricalComponentCandidate electricalComponentCandidate)
    {
        if (electricalComponentCandidate == null)
            throw new ArgumentNullException(nameof(electricalComponentCandidate));

        // Every part is validated regardless of the system control type. The Rtc, Terminal and Ipc
        // validators also receive the raw type string, alongside their own candidate. Each Ignore
        // selector discards the combined value, so the result carries only Unit or the validation
        // state.
        return ValidationStateBuilder.Pure(electricalComponentCandidate)
            .Combine(ValueObjects.Rtc.Validate(electricalComponentCandidate.Rtc, electricalComponentCandidate.SystemControl.Type), ValidationStateBuilder.Ignore<ElectricalComponentCandidate, Unit>)
            .Combine(ValueObjects.LoadCell.Validate(electricalComponentCandidate.LoadCell), ValidationStateBuilder.Ignore<Unit, Unit>)
            .Combine(ValueObjects.JunctionBox.Validate(electricalComponentCandidate.JunctionBox), ValidationStateBuilder.Ignore<Unit, Unit>)
            .Combine(ValueObjects.Terminal.Validate(electricalComponentCandidate.Terminal, electricalComponentCandidate.SystemControl.Type), ValidationStateBuilder.Ignore<Unit, Unit>)
            .Combine(ValueObjects.Ipc.Validate(electricalComponentCandidate.Ipc, electricalComponentCandidate.SystemControl.Type), ValidationStateBuilder.Ignore<Unit, Unit>)
            .Combine(ValueObjects.SystemControlType.Validate(electricalComponentCandidate.SystemControl.Type), ValidationStateBuilder.Ignore<Unit, Unit>)
            .Combine(ValueObjects.Motor.Validate(electricalComponentCandidate.Motor), ValidationStateBuilder.Ignore<Unit, Unit>);
    }
}

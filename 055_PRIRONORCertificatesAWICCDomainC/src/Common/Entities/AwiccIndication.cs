/*
 * Entity for one indication: its ranged value, the value it started with, its position, and
 * whether and when it was confirmed. Factory methods build it either straight from a decimal or
 * from an IndicationCandidate after validation; the only value rule is that the rounded value is
 * not negative, and the range list is only checked for null. SetValue runs the same validation
 * before ApplyValue stores the value, and confirming stamps the current time and raises
 * IndicationConfirmed.
 */
using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;

public class AwiccIndication : DomainEntity<IndicationId>
{

    #region Constructors

    private protected
        AwiccIndication()
    {
    }
    private
        AwiccIndication(IndicationId id) : this()
    {
        // Every constructor except the parameterless one passes through here, so a null id fails
        // at construction.
        Id = id ?? throw new ArgumentNullException(nameof(id));
    }
    private
        AwiccIndication(IndicationId id, RangedNumeric value, int position) : this(id)
    {
        Value = value;
        // InitialValue starts equal to the first value; ApplyValue changes only Value, so
        // InitialValue keeps the original.
        InitialValue = Value;
        Position = position;
    }

    private
        AwiccIndication(IndicationId id, RangedNumeric value, RangedNumeric? initialValue, int position, bool confirmed, DateTimeOffset confirmTimestamp) : this(id, value, position)
    {
        // A candidate without an initial value falls back to the current value.
        InitialValue = initialValue ?? Value;
        Confirmed = confirmed;
        Timestamp = confirmTimestamp;
    }
    private protected
        AwiccIndication(AwiccIndication indication) : this(indication?.Id)
    {
        if (indication is null)
            throw new ArgumentNullException(nameof(indication));

        // Copies value, initial value, position, confirmation flag and timestamp from the source
        // indication.
        Value = indication.Value;
        InitialValue = indication.InitialValue;
        Position = indication.Position;
        Confirmed = indication.Confirmed;
        Timestamp = indication.Timestamp;
    }
    #endregion

    #region Factory methods

    internal static AwiccIndication
        Create(IndicationId id, decimal value, int position) => new(id, NumericFromDecimal(value), position);

    /// <summary>
    /// Always uses id 1 and position 0 and runs no validation; the id is taken straight from the
    /// result's Value.
    /// </summary>
    public static AwiccIndication
        CreateForService(decimal value) => new(IndicationId.Create(1).Value, NumericFromDecimal(value), 0);

    /// <summary>
    /// Id creation can fail; that failure is returned unchanged and the entity is built only on
    /// success.
    /// </summary>
    public static Result<AwiccIndication, IValidationState>
        CreateForService(Guid id, RangedNumeric value, int position) => 
        IndicationId.Create(position, id).Map(a => new AwiccIndication(a, value, position));

    /// <summary>
    /// Validation runs first, so a candidate whose rounded value is negative yields a failed result
    /// and no entity.
    /// </summary>
    internal static Result<AwiccIndication, IValidationState> Create(IndicationId id, 
        IndicationCandidate candidate, RangeList ranges) =>
        candidate is null
        ? throw new ArgumentNullException(nameof(candidate))
        : Validate(candidate, ranges).Map(x => new AwiccIndication(id, candidate.Value, candidate.InitialValue, candidate.Position, candidate.Confirmed, candidate.Timestamp));

    /// <summary>
    /// Without ranges: only the value rule applies (test load calibration indications).
    /// </summary>
    internal static Result<AwiccIndication, IValidationState> Create(IndicationId id, IndicationCandidate candidate) =>
        candidate is null
        ? throw new ArgumentNullException(nameof(candidate))
        : ValidateValue(candidate.Id, candidate.Value).Map(x => new AwiccIndication(id, candidate.Value, candidate.InitialValue, candidate.Position, candidate.Confirmed, candidate.Timestamp));

    internal static Result<Unit, IValidationState> Validate(IndicationCandidate candidate, RangeList ranges) =>
        candidate is null
        ? throw new ArgumentNullException(nameof(candidate))
        : Validate(candidate.Id, candidate.Value, ranges);

    /// <summary>
    /// A null range list throws, but its contents take no part in the check; ValidateValue alone
    /// decides the outcome.
    /// </summary>
    private static Result<Unit, IValidationState> Validate(
        Guid id, RangedNumeric value, RangeList ranges) =>
        ranges is null
            ? throw new ArgumentNullException(nameof(ranges))
            : ValidateValue(id, value);

    /// <summary>
    /// Starts from a successful state and appends the minimum-value errors; if there are any,
    /// MapError rebuilds the state with each error tagged with the given id, so callers can tell
    /// which indication failed. Example: a rounded value of -0.1 fails and yields one
    /// IndicationMinimumValue error carrying that id.
    /// </summary>
    private static Result<Unit, IValidationState> ValidateValue(Guid id, RangedNumeric value) =>
        ValidationStateBuilder.Pure().AppendErrors(ValidateMinValue(value.RoundedValue))
            .MapError(state => ValidationStateBuilder.Zero().AppendErrors(IndicationErrors.WithIdAttribute(state.ToErrors(), id)).Error)
            .AsUnit();

    /// <summary>
    /// Zero passes; a failing value gives an error with an empty message and the key
    /// IndicationMinimumValue.
    /// </summary>
    private static IReadOnlyCollection<ValidationError> ValidateMinValue(decimal value) =>
        value.RequireArgument(nameof(Value))
            .Must(x => x >= decimal.Zero, string.Empty, nameof(IndicationErrors.IndicationMinimumValue))
            .Errors;

    protected static readonly decimal AllowedMaxCapMultiplier = 1.05m;
    #endregion

    #region Properties

    public RangedNumeric Value { get; protected set; }
    public RangedNumeric InitialValue { get; private set; }

    /// <summary>
    /// MinValue stands for not confirmed; ResetConfirm restores it.
    /// </summary>
    public DateTimeOffset Timestamp { get; protected set; } = DateTimeOffset.MinValue;

    public int Position { get; private set; }

    public bool Confirmed { get; protected set; }

    public virtual AwiccTestType TestType { get; }

    #endregion

    #region Business methods

    /// <summary>
    /// Builds a temporary candidate holding only the id and the new value to reuse candidate
    /// validation; on success the value is applied and confirmed unless confirmValue is false.
    /// </summary>
    internal virtual Result<Unit, IValidationState> SetValue(RangedNumeric value, RangeList ranges, bool confirmValue = true) =>
        Validate(
        new IndicationCandidate()
        {
            Id = Id.Id,
            Value = value,
        }, ranges)
            .Tap(() => ApplyValue(value, confirmValue)).AsUnit();

    /// <summary>
    /// Applies an already rounded value (no range check) and by default confirms it.
    /// </summary>
    internal virtual Result<Unit, IValidationState> SetValue(RangedNumeric value, bool confirmValue = true) =>
        ValidationStateBuilder.Pure().Tap(() => ApplyValue(value, confirmValue));

    /// <summary>
    /// Precision comes from the decimal's last significant fractional digit and the current RangeId
    /// is kept; no validation runs and the value is always confirmed.
    /// </summary>
    internal void SetLMDCValue(decimal value)
    {
        ApplyValue(new RangedNumeric(value, 
                value.GetLastSignificantFractionalDigitPosition(), false, Value.RangeId),
            confirmValue: true);
    }

    #region Helper methods

    protected void ApplyValue(RangedNumeric value, bool confirmValue = true)
    {
        Value = value;
        if (confirmValue)
        {
            Confirm();
        }
    }


    /// <summary>
    /// Each call raises a new IndicationConfirmed event carrying the timestamp just set, even if
    /// the indication was already confirmed.
    /// </summary>
    public void Confirm()
    {
        Confirmed = true;
        Timestamp = DateTimeOffset.Now;
        AddDomainEvent(new IndicationConfirmed(Id, Timestamp));
    }

    public void ResetConfirm()
    {
        Confirmed = false;
        Timestamp = DateTimeOffset.MinValue;
    }
    /// <summary>
    /// Wraps a plain decimal with no range data.
    /// </summary>
    protected internal static RangedNumeric
        NumericFromDecimal(decimal value) => RangedNumeric.Create(Numeric.Create(value));
    #endregion

    #endregion
}

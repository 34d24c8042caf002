/*
 * Domain event that records a request to audit an indication's new ranged value, carrying the
 * indication id and that value. The record is written out by hand: the public constructor sets
 * both properties, the private copy constructor passes base state along and copies them for
 * with-expressions, and Deconstruct returns them in constructor order.
 */
using System;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Events;

public sealed record IndicationValueAuditRequested : DomainEvent, IEquatable<IndicationValueAuditRequested>
{
    #region Constructors

    public IndicationValueAuditRequested(
        IndicationId IndicationId, RangedNumeric NewValue)
    {
        this.
        IndicationId = IndicationId;
        this.
        NewValue = NewValue;
    }

    private
    IndicationValueAuditRequested(IndicationValueAuditRequested original) : base(original)
    {
        IndicationId = original.IndicationId;
        NewValue = original.NewValue;
    }

    #endregion

    #region Equality members

    /// <summary>
    /// Equality compares only instances of this exact type, since the class is sealed and returns
    /// its own type here.
    /// </summary>
    protected override Type EqualityContract => typeof(IndicationValueAuditRequested);

    #endregion

    #region Properties
    #region Constructor parameters

    public IndicationId IndicationId { get; init; }

    public RangedNumeric NewValue { get; init; }
    #endregion
    #endregion

    #region Deconstruction

    public void Deconstruct(out IndicationId IndicationId, out RangedNumeric NewValue)
    {
        IndicationId = this.IndicationId;
        NewValue = this.NewValue;
    }

    #endregion
}

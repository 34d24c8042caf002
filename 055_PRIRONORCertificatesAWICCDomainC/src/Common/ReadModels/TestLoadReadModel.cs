/*
 * Sealed, mutable pairing of a RangedNumeric load value with a read-only collection of WeightId
 * values.
 */
using PRIRONOR.Certificates.Shared.Types;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;

public sealed class TestLoadReadModel
{
    public RangedNumeric Value { get; set; }
    public IReadOnlyCollection<WeightId> WeightIds { get; set; }
}

/*
 * Describes a test load: its ranged value, an optional CMV, whether it is filled, and the ids of
 * the weights used.
 */
using PRIRONOR.Certificates.Shared.Types;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared.Domain.TestLoadData
{
    /// <summary>Contains information about a test load.</summary>
    public interface ITestLoad
    {
        RangedNumeric TestLoadValue { get; }

        Numeric? Cmv { get; }

        bool Filled { get; }

        IReadOnlyCollection<WeightId> UsedWeightIds { get; }
    }
}

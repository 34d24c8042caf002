/*
 * Init-only data holders for one repeatability test point: load, optional tare and smallest net
 * weight, and tare vessel; the as-found variant adds the ids of the weights used.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.EP.Domain.Setup;
using PRIRONOR.Certificates.EP.Domain.Setup.Impl;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Domain.Repeatability.Setup.Impl
{
    public class RepeatabilityTestSetupPointInfo : IRepeatabilityTestSetupPointInfo
    {
        public RangedNumeric Load { get; init; }
        public RangedNumeric? Tare { get; init; }
        public RangedNumeric? SmallestNetWeight { get; init; }
        public TareVesselSetupInfo TareVessel { get; init; }
    }

    public class RepeatabilityTestSetupPointAsFoundInfo : RepeatabilityTestSetupPointInfo, IRepeatabilityTestSetupPointAsFoundInfo
    {
        /// <summary>
        /// Defaults to an empty read-only list when no initializer sets it.
        /// </summary>
        public IReadOnlyCollection<WeightId> UsedWeightIds { get; init; } = new List<WeightId>().AsReadOnly();
    }
}

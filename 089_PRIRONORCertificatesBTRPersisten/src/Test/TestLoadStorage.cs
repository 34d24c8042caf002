namespace PRIRONOR.Certificates.BTR.Persistence.Models.Test
{
    using PRIRONOR.Certificates.BTR.Persistence.Models.Common;
    using PRIRONOR.Certificates.BTR.Persistence.Models.WeightSets;
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Applied load, its conventional mass value and the weights that made it.
    /// </summary>
    [Serializable]
    public class TestLoadStorage
    {
        public DecimalDisplay? Load { get; init; }

        public DecimalDisplay? Cmv { get; init; }

        // For the list of IDs of weights used to create this load.
        public Collection<WeightId> UsedWeightIds { get; init; } =
            new Collection<WeightId>();
    }
}

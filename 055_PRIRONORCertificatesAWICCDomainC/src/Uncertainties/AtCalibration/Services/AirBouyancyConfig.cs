using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects.Enums;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.Services
{
    /// <summary>
    /// The AirBouyancyConfig class provides details regarding
    /// which weight class requires air bouyancy corrections
    /// to be performed.
    /// </summary>
    public class AirBouyancyConfig : IAirBouyancyConfig
    {
        /// <summary>
        /// Air buoyancy correction applies only to weights whose class is in this set. Any class
        /// not listed gets no buoyancy correction. The set is static and shared by all instances.
        /// </summary>
        private static readonly HashSet<WeightSetClass> _classesWithAirBouyancy = new HashSet<WeightSetClass>
        {
            WeightSetClass.E1,
            WeightSetClass.E2,
            WeightSetClass.F1,
            WeightSetClass.F2,
            WeightSetClass.M1,
            WeightSetClass.Astm0,
            WeightSetClass.Astm1,
            WeightSetClass.Astm2,
            WeightSetClass.Astm3,
            WeightSetClass.Astm4,
            WeightSetClass.Astm5,
        };

        /// <summary>
        /// Gets the classes that support having an air bouyancy correction.
        /// </summary>
        public IReadOnlyCollection<WeightSetClass> GetClassesWithAirBouyancyCorrection() => _classesWithAirBouyancy;
    }
}

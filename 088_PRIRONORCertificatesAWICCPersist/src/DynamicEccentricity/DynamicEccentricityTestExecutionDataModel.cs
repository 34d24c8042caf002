using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicEccentricity
{
    /// <summary>
    /// The indications taken on the left and on the right of the belt.
    /// </summary>
    public sealed class DynamicEccentricityTestExecutionDataModel
    {
        public IReadOnlyCollection<DynamicEccentricityTestIndicationDataModel> LeftIndications { get; set; }

        public IReadOnlyCollection<DynamicEccentricityTestIndicationDataModel> RightIndications { get; set; }
    }
}

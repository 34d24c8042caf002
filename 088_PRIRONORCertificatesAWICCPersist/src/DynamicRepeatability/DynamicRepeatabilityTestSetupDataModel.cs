using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicRepeatability
{
    /// <summary>
    /// How many weighings a repeatability test takes and the errors it allows.
    /// </summary>
    public sealed class DynamicRepeatabilityTestSetupDataModel
    {
        public int NumberOfRepeatingWeighings { get; set; }

        public NumericDataModel MPESystematicError { get; set; }

        public NumericDataModel MPEStandardDeviation { get; set; }

        public NumericDataModel MIDMPE { get; set; }
    }
}

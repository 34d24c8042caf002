using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicRepeatability
{
    /// <summary>
    /// How many weighings a repeatability test takes, the errors it allows and the package and device it weighs.
    /// </summary>
    public sealed class DynamicRepeatabilityTestSetupDataModel
    {
        public int NumberOfRepeatingWeighings { get; set; }

        public NumericDataModel MPESystematicError { get; set; }

        public NumericDataModel MPEStandardDeviation { get; set; }

        public NumericDataModel MIDMPE { get; set; }

        public decimal NominalNetWeight { get; set; }

        public decimal NominalGrossWeight { get; set; }

        public decimal ReferenceNetWeight { get; set; }

        public decimal ReferenceGrossWeight { get; set; }

        public string AutomaticWeighingClass { get; set; }

        public string AwiccStandardTolerance { get; set; }

        public string AutomaticWeighingType { get; set; }

        public decimal? ConfiguredBeltSpeed { get; set; }
    }
}

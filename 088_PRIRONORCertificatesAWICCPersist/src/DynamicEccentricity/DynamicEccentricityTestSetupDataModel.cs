namespace PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicEccentricity
{
    /// <summary>
    /// The article, limits and number of weighings the test was set up with (the domain setup's members, by name).
    /// </summary>
    public sealed class DynamicEccentricityTestSetupDataModel
    {
        public decimal? Tolerance { get; set; }

        public decimal? StandardDeviationTolerance { get; set; }

        public decimal NominalNetWeight { get; set; }

        public decimal NominalGrossWeight { get; set; }

        public decimal ReferenceNetWeight { get; set; }

        public decimal ReferenceGrossWeight { get; set; }

        public int NumberOfRepeatingWeighings { get; set; }

        public string AutomaticWeighingClass { get; set; }

        public string AwiccStandardTolerance { get; set; }

        public string AutomaticWeighingType { get; set; }

        public decimal? ConfiguredBeltSpeed { get; set; }
    }
}

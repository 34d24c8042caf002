namespace PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicReproducibility
{
    /// <summary>
    /// The reference weights and number of weighings a reproducibility test runs with.
    /// </summary>
    public sealed class DynamicReproducibilityTestSetupDataModel
    {
        public decimal ReferenceNetWeight { get; set; }

        public decimal ReferenceGrossWeight { get; set; }

        public int NumberOfRepeatingWeighings { get; set; }

        public string AutomaticWeighingType { get; set; }

        public string AwiccStandardTolerance { get; set; }

        public bool IsManualEntry { get; set; }
    }
}

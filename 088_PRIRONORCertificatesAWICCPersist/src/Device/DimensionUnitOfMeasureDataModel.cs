namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Device
{
    /// <summary>
    /// A length unit: its display name, the step used to change a value and its decimal places.
    /// </summary>
    public sealed class DimensionUnitOfMeasureDataModel
    {
        public string Name { get; set; }

        public decimal IncrementValue { get; set; }

        public int DecimalPlaces { get; set; }
    }
}

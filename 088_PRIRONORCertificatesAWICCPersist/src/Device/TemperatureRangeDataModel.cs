namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Device
{
    public sealed class TemperatureRangeDataModel
    {
        public decimal? TemperatureCoefficient { get; set; }

        public decimal? TemperatureRangeOnSite { get; set; }

        /// <summary>
        /// The display name of the unit.
        /// </summary>
        public string TemperatureUnitOfMeasure { get; set; }
    }
}

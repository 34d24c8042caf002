namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels
{
    /// <summary>
    /// The device's temperature data as it is shown: coefficient, range on site and the display
    /// name of the temperature unit.
    /// </summary>
    public class TemperatureRangeReadModel
    {
        public decimal? TemperatureCoefficient { get; set; }

        public decimal? TemperatureRangeOnSite { get; set; }

        public string TemperatureUnitOfMeasure { get; set; }
    }
}

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Conditions
{
    public sealed class TemperatureDataModel
    {
        public decimal Degrees { get; set; }

        /// <summary>
        /// The display name of the unit.
        /// </summary>
        public string UnitOfMeasure { get; set; }
    }
}

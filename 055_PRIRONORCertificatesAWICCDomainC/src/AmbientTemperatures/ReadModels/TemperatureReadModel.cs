namespace PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.ReadModels
{
    /// <summary>
    /// A stored temperature as read back: its degrees and the unit's display name.
    /// </summary>
    public class TemperatureReadModel
    {
        public decimal Degrees { get; set; }

        public string UnitOfMeasure { get; set; }
    }
}

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels
{
    /// <summary>
    /// The device's units as they are shown: the display names of its mass, speed and length
    /// units.
    /// </summary>
    public record DeviceUnitOfMeasuresReadModel
    {
        public DeviceUnitOfMeasuresReadModel()
        {
        }

        public DeviceUnitOfMeasuresReadModel(string MassUnitOfMeasure, string SpeedUnitOfMeasure, string LengthUnitOfMeasure)
        {
            this.MassUnitOfMeasure = MassUnitOfMeasure;
            this.SpeedUnitOfMeasure = SpeedUnitOfMeasure;
            this.LengthUnitOfMeasure = LengthUnitOfMeasure;
        }

        public string MassUnitOfMeasure { get; init; }

        public string SpeedUnitOfMeasure { get; init; }

        public string LengthUnitOfMeasure { get; init; }
    }
}

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels
{
    /// <summary>
    /// The device's units as they are shown: the display names of its mass, speed and length
    /// units.
    /// </summary>
    public record DeviceUnitOfMeasuresReadModel
    {
        public string MassUnitOfMeasure { get; init; }

        public string SpeedUnitOfMeasure { get; init; }

        public string LengthUnitOfMeasure { get; init; }
    }
}

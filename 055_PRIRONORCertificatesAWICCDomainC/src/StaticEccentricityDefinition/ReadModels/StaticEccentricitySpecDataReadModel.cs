namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ReadModels
{
    /// <summary> The stored test load of a conveyor's static eccentricity test. </summary>
    public class StaticEccentricitySpecDataReadModel
    {
        public decimal TestLoad { get; set; }
    }
}

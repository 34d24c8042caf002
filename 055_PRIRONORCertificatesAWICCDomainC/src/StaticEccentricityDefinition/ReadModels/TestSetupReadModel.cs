using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ReadModels
{
    /// <summary>
    /// The load and MPE a static eccentricity test was set up with.
    /// </summary>
    public class TestSetupReadModel
    {
        public TestLoadReadModel TestLoad { get; set; }

        public decimal? Mpe { get; set; }
    }
}

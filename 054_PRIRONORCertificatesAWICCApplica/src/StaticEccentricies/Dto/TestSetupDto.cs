/*
 * Bundles the test load and the Mpe setting that together configure a static eccentricity test.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto
{
    public sealed class TestSetupDto
    {
        public TestLoadDto TestLoad { get; set; }

        public MpeDto Mpe { get; set; }
    }
}

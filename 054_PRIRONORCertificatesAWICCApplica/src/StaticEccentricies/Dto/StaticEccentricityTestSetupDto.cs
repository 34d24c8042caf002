/*
 * Holds the test load and the ranged Mpe value used to set up a static eccentricity test.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;

public sealed class StaticEccentricityTestSetupDto
{
    public TestLoadDto TestLoad { get; set; } = null!;
    public RangedNumeric Mpe { get; set; }
}

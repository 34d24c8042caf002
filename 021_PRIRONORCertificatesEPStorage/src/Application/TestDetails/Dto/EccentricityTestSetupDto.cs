/*
 * Describes the setup of one eccentricity test for a certificate: where the load receptor sits,
 * the platform shape, and a single test point.
 */
using System;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto
{
    public class EccentricityTestSetupDto : ITestSetupDto
    {
        public string CertificateId { get; init; }
        public Position LoadReceptor { get; init; }
        public PlatformShape Shape { get; init; }
        public Guid Id { get; init; }
        public TestSource Source { get; init; }
        public EccentricityTestSetupPointDto Point { get; init; }
    }
}

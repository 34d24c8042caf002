/*
 * Setup for the sensitivity test. Its single point reuses the linearity point shape of load,
 * optional tare and one reading.
 */
using System;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto
{
    public class SensitivityTestSetupDto : ITestSetupDto
    {
        public string CertificateId { get; init; }
        public Guid Id { get; init; }
        public TestSource Source { get; init; }
        public LinearityTestSetupPointDto Point { get; init; }
    }
}

/*
 * Setup for one repeatability test, with a title to tell several apart, since the stage events
 * carry an array of them.
 */
using System;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto
{
    public class RepeatabilityTestSetupDto : ITestSetupDto
    {
        public string Title { get; init; }
        public string CertificateId { get; init; }
        public Guid Id { get; init; }
        public TestSource Source { get; init; }
        public RepeatabilityTestSetupPointDto Point { get; init; }
    }
}

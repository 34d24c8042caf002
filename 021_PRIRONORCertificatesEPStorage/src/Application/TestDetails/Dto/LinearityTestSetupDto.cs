/*
 * Setup for a linearity test on a certificate. Its points are kept in insertion order, and the
 * collection starts empty so callers can add to it without a null check.
 */
using System;
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto
{
    public class LinearityTestSetupDto : ITestSetupDto
    {
        public string CertificateId { get; init; }
        public Guid Id { get; init; }
        public TestSource Source { get; init; }
        public Collection<LinearityTestSetupPointDto> Points { get; init; } = new();
    }
}

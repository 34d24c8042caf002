using System;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto
{
    /// <summary>
    /// Setup of a test, identified by the certificate it belongs to and its own id.
    /// </summary>
    public interface ITestSetupDto
    {
        string CertificateId { get; }
        Guid Id { get; }
        TestSource Source { get; }
    }
}

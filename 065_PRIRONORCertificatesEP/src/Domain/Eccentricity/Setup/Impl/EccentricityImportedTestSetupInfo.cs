using System;

using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup.Impl;

/// <summary>
/// Eccentricity setup whose type and source are always fixed to Eccentricity and Imported; it also
/// keeps the certificate it came from.
/// </summary>
public class EccentricityImportedTestSetupInfo: IEccentricityImportedTestSetupInfo
{
    public Guid Id { get; }
    public TestType Type => TestType.Eccentricity;
    public TestSource Source => TestSource.Import;
    public IEccentricityTestSetupPointInfo Point { get; }
    public Position LoadReceptor { get; }
    public PlatformShape Shape { get; }
    public string CertificateId { get; }
}

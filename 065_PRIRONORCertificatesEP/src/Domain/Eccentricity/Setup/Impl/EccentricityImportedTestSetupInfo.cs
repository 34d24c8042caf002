/*
 * Describes the setup of an imported eccentricity test: certificate id, platform shape, load
 * receptor position, id and one setup point. Type and Source are fixed as Eccentricity and Import
 * rather than passed in.
 */
using System;

using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup.Impl;

public class EccentricityImportedTestSetupInfo: IEccentricityImportedTestSetupInfo
{
    // The setup resolver's CreateImportedEccentricitySetup passes these arguments by name.
    public EccentricityImportedTestSetupInfo(string certificateId, PlatformShape shape, Position loadReceptor, Guid id, EccentricityImportedTestSetupPointInfo point)
    {
        CertificateId = certificateId;
        Shape = shape;
        LoadReceptor = loadReceptor;
        Id = id;
        Point = point;
    }

    public Guid Id { get; }
    public TestType Type => TestType.Eccentricity;
    public TestSource Source => TestSource.Import;
    /// <summary>
    /// Exposed through the general point interface, although the constructor only accepts the
    /// imported point class.
    /// </summary>
    public IEccentricityTestSetupPointInfo Point { get; }
    public Position LoadReceptor { get; }
    public PlatformShape Shape { get; }
    public string CertificateId { get; }
}

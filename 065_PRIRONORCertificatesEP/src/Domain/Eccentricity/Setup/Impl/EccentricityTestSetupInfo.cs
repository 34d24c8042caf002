/*
 * Describes the setup of an eccentricity test whose Source comes from the caller, unlike the
 * imported variant. Type is always Eccentricity. The arguments are stored as given, with no
 * checks.
 */
using System;

using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup.Impl;

public class EccentricityTestSetupInfo: IEccentricityTestSetupInfo
{
    // The setup resolver's CreateEccentricitySetup passes these arguments by name.
    public EccentricityTestSetupInfo(Guid id, TestSource source, PlatformShape shape, Position loadReceptor, IEccentricityTestSetupPointInfo point)
    {
        Id = id;
        Source = source;
        Shape = shape;
        LoadReceptor = loadReceptor;
        Point = point;
    }

    public Guid Id { get; }
    public TestType Type => TestType.Eccentricity;
    public TestSource Source { get; }
    public IEccentricityTestSetupPointInfo Point { get; }
    public Position LoadReceptor { get; }
    public PlatformShape Shape { get; }
}

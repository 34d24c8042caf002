/*
 * Setup point for an imported eccentricity test: it keeps the supplied test load, copies its
 * TestLoadValue into Load, records whether tare is used, and takes a read-only snapshot of the
 * readings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PRIRONOR.Certificates.EP.Domain.Setup;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup.Impl;

public class EccentricityImportedTestSetupPointInfo: IEccentricityImportedTestSetupPointInfo
{
    public RangedNumeric Load { get; }
    public bool UseTare { get; }
    public ITestLoad TestLoad { get; }
    public IReadOnlyCollection<ITestSetupReadingInfo> Readings { get; }

    public EccentricityImportedTestSetupPointInfo(
        ITestLoad load,
        bool useTare,
        IEnumerable<EccentricityTestSetupReadingInfo> readings
        )
    {
        // Readings are checked before load, so when both are null the error names readings.
        if (readings == null)
        {
            throw new ArgumentNullException(nameof(readings));
        }

        TestLoad = load ?? throw new ArgumentNullException(nameof(load));
        Load = load.TestLoadValue;
        UseTare = useTare;
        // ToArray enumerates the sequence once and copies it, so later changes to the caller's
        // collection do not show in Readings.
        Readings = Array.AsReadOnly(readings.ToArray());
    }
}

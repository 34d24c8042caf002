/*
 * Holds one imported linearity setup point built around a test load, whose TestLoadValue becomes
 * Load, with an optional tare and a required reading.
 */
using System;
using PRIRONOR.Certificates.EP.Domain.Setup;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Domain.Linearity.Setup.Impl
{
    public class LinearityImportedTestSetupPointInfo : ILinearityImportedTestSetupPointInfo
    {
        public RangedNumeric Load { get; }

        public RangedNumeric? Tare { get; }

        public ITestLoad TestLoad { get; }

        public ITestSetupReadingInfo Reading { get; }

        public LinearityImportedTestSetupPointInfo(ITestLoad load, RangedNumeric? tare, ITestSetupReadingInfo reading)
        {
            TestLoad = load ?? throw new ArgumentNullException(nameof(load));
            // Load is read from the test load once, at construction.
            Load = load.TestLoadValue;
            Tare = tare;
            Reading = reading ?? throw new ArgumentNullException(nameof(reading));
        }
    }
}

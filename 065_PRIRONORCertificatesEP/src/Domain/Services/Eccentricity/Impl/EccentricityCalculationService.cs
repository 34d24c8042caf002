/*
 * Works out the numbers of an eccentricity check: each reading's deviation, the largest absolute
 * deviation, a tolerance of 0.0005 times the test load value, and a pass or fail verdict from
 * comparing deviation with tolerance.
 */
using System;
using System.Linq;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Domain.Services.Eccentricity.Impl
{
    public class EccentricityCalculationService : IEccentricityCalculationService
    {
        public Numeric CalculateDeviation(Numeric indication,
            Numeric centerIndication,
            bool useTare)
        {
            if (!useTare)
            {
                // Without tare the center reading is subtracted, e.g. 1000.3 - 1000.0 = 0.3; with
                // tare the indication comes back unchanged.
                return Numeric.Create(indication.OriginalValue - centerIndication.OriginalValue);
            }

            return indication;
        }

        public Numeric CalculateMaxDeviation(params Numeric?[] deviations)
        {
            // A null entry counts as default(Numeric); an empty array makes Max throw
            // InvalidOperationException.
            var maxDeviation = deviations.Select(x => Math.Abs(x.GetValueOrDefault().OriginalValue)).Max();

            return Numeric.Create(maxDeviation);
        }

        public Numeric CalculateTolerance(ITestLoad load)
        {
            if (load == null)
            {
                throw new ArgumentNullException(nameof(load));
            }

            // E.g. a load of 20000 gives a tolerance of 10.
            return Numeric.Create(load.TestLoadValue.OriginalValue * 0.0005m);
        }

        public TestResult CalculateResult(Numeric deviation,
            Numeric tolerance)
        {
            // Equal values pass.
            return tolerance.OriginalValue >= deviation.OriginalValue
                ? TestResult.Passed
                : TestResult.Failed;
        }
    }
}

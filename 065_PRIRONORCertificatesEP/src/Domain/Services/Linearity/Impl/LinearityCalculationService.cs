/*
 * Compares a balance indication with a test load for linearity. The deviation is the indication
 * minus the load's reference value, and the tolerance is a fixed fraction of the nominal load. The
 * result passes when the deviation's magnitude is within the tolerance.
 */
using System;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Domain.Services.Linearity.Impl
{
    public class LinearityCalculationService : ILinearityCalculationService
    {
        public Numeric CalculateDeviation(Numeric indication, ITestLoad load)
        {
            if (load == null)
            {
                throw new ArgumentNullException(nameof(load));
            }

            // When Cmv is set, its rounded value is the reference; otherwise the unrounded nominal
            // test load is used.
            var value = load.Cmv?.RoundedValue ?? load.TestLoadValue.OriginalValue;

            var res = Numeric.Create(indication.RoundedValue - value);
            return res;
        }

        public Numeric CalculateTolerance(ITestLoad load)
        {
            if (load == null)
            {
                throw new ArgumentNullException(nameof(load));
            }

            // The tolerance is 0.05 % of the nominal load, so a load of 200 gives 0.1.
            return Numeric.Create(load.TestLoadValue.OriginalValue * 0.0005m); //tolerance must be non-rounded
        }

        public TestResult CalculateResult(Numeric deviation, Numeric tolerance)
        {
            // The boundary counts as passed, so a deviation of -0.1 against a tolerance of 0.1
            // passes.
            return Math.Abs(deviation.RoundedValue) <= tolerance.RoundedValue ? TestResult.Passed : TestResult.Failed;
        }
    }
}

/*
 * Specialises OIML tolerance handling for SCC devices: tare is always enabled and the tolerance
 * type always includes tare accuracy testing. Tolerance and verification values both come from a
 * lazily resolved ISccToleranceCalculations instance. A verification request by load first finds
 * the device range holding that load, then takes the same range-based path used for the tolerance
 * multiplier.
 */
using System;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;
using Range = PRIRONOR.Certificates.Common.Models.Range;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.LookupFiles;

namespace NorreRo.Acc.Models.Tolerance
{
    public class SccTolerance : OimlTolerance
    {
        #region Fields

        /// <summary>
        /// Created on first .Value access; GetTolerance and GetVerification both read it, so it
        /// must be assigned before either runs.
        /// </summary>
        private Lazy<ISccToleranceCalculations> _sccToleranceCalculations;

        #endregion

        #region Public Properties

        public override bool TareEnabled
        {
            get { return true; } // always available for SCC
        }

        public override ToleranceType Type
        {
            get
            {
                // Only AccumulationTest survives from the base flags; every other base flag is
                // dropped, and TareAccuracyTest is always present.
                if (base.Type.HasFlag(ToleranceType.AccumulationTest))
                    return ToleranceType.AccumulationTest |
                           ToleranceType.TareAccuracyTest;

                return ToleranceType.TareAccuracyTest;
            }
        }

        public override string TolerancePrintoutFormatString
        {
            get
            {
                // Outside in-service tolerance, the format comes from a tenth of the current
                // readability.
                if (InServiceTolerance == false)
                    return (CurrentReadability * 0.1).GetFormatString();

                return CurrentReadability.GetFormatString();
            }
        }

        #endregion

        #region Protected Methods

        protected override string GetDeviceClass(IAccDevice device)
        {
            return SCCTolerance.GetDeviceClass(device);
        }

        protected override double GetMultiplierForToleranceDetermination(Range range)
        {
            return GetVerification(range);
        }

        protected override double GetTolerance(double testLoad, int testPoint)
        {
            // Neither testLoad nor testPoint reaches the calculation, so the result depends only
            // on the device, the in-service flag and Verification.
            return _sccToleranceCalculations.Value.GetTolerance(_device, testLoad, InServiceTolerance, Verification);
        }

        protected override double GetVerification(double testLoadValue)
        {
            Range range = _device.GetRangeByLoad(testLoadValue);
            return GetVerification(range);
        }

        #endregion

        #region Private Methods

        private double GetVerification(Range range)
        {
            return _sccToleranceCalculations.Value.GetVerification(_device, range);
        }

        #endregion
    }
}

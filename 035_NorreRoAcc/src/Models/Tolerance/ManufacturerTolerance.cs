/*
 * Supplies tolerances configured on the device for each test type instead of computing them from
 * load and class. Eccentricity, error of indication and repeatability each read their own
 * settings' Tolerance. It reuses the OimlTolerance clamping, notifications and comparison against
 * the deviation. It also widens the display readability in UpdateTolerance so a configured value's
 * decimals are not cut off by truncation.
 */
using System;
using JetBrains.Annotations;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using JetBrains.Annotations;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.ACC.Models;
using NorreRo.Core.Processes;

namespace NorreRo.Acc.Models.Tolerance
{
    public class ManufacturerTolerance : OimlTolerance
    {
        public ManufacturerTolerance(
            IAccCertificate certificate,
            ToleranceType certificateTolerance,
            Options certificateOption,
            Action updateMaximumDeviation,
            Action updateDeviation,
            Func<double?> deviation,
            double? testLoad,
            bool inServiceTolerance,
            IAccDevice device,
            double? weightTolerance,
            double? safteyFactor,
            DisplayMode displayMode,
            TestType testType,
            int testPoint,
            IVerificationTolerancesProcess tolerances)
            : base(
                certificate,
                certificateTolerance,
                certificateOption,
                updateMaximumDeviation,
                updateDeviation,
                deviation,
                testLoad,
                inServiceTolerance,
                device,
                weightTolerance,
                safteyFactor,
                displayMode,
                false,
                testType,
                testPoint,
                tolerances)
        {
            // The base constructor already set ToleranceValue through the GetTolerance override.
            // This assigns it again through the clamping setter, which reruns UpdateTolerance and
            // the updateDeviation callback.
            this.ToleranceValue = this.GetTolerance(this.TestLoad, testPoint);
        }

        public override object Clone()
        {
            // CurrentTest.Value throws InvalidOperationException when no test type is set, and the
            // clone's tolerance is read again from the device settings rather than copied.
            return new ManufacturerTolerance(this._certificate, this.certificateToleranceAnnex, this.certificateOption, this._updateMaximumDeviation, this.updateDeviation,
                this.deviation, this.TestLoad, this.InServiceTolerance, this._device, this._weightTolerance, this._safteyFactor, this.DisplayMode, this.CurrentTest.Value, this.TestPoint, this.tolerances);
        }

        #region Properties

        /// <summary>
        ///     Indicates to the parent view model whether tare should be enabled
        /// </summary>
        public override bool TareEnabled => true;

        /// <summary>
        ///     The tolerance
        /// </summary>
        public override ToleranceType Type
        {
            get
            {
                if (base.Type.HasFlag(ToleranceType.Customer))
                    return ToleranceType.Customer | ToleranceType.Manufacturer;

                return ToleranceType.Manufacturer;
            }
        }
        #endregion

        #region Methods

        #region Public Methods

        public override void UpdateTolerance()
        {
            base.UpdateTolerance();

            // The raw, untruncated value is checked after the base has set ToleranceReadability.
            var toleranceValue = this.GetToleranceValue(true);
            if (toleranceValue == null)
                return;

            var toleranceDecimals = toleranceValue.Value.GetFullDecimalCount();
            var readability = this.ToleranceReadability.GetFirstDecimalCount();

            // If the value has 3 decimals and the readability's first decimal count is 2,
            // readability becomes 0.001 so the getter keeps every configured decimal; readability
            // is only ever made finer here, never coarser.
            if (toleranceDecimals > readability)
                this.ToleranceReadability = Math.Pow(10, -toleranceDecimals);
        }

        /// <summary>
        ///     Determine the tolerance value for the given test load with the given certificate annex
        /// </summary>
        /// <param name="testLoad"></param>
        /// <param name="testPoint"></param>
        /// <returns></returns>
        protected override double GetTolerance(double testLoad, int testPoint)
        {
            // Load and test point are ignored, so the value depends only on the current test. Any
            // other test type, or none, throws NotImplementedException, and that also reaches the
            // constructor and UpdateTestLoad.
            switch (this.CurrentTest)
            {
                case TestType.Eccentricity:
                    return this._device.EccentricitySettings.Tolerance;
                case TestType.ErrorOfIndication:
                    return this._device.LinearitySettings.Tolerance;
                case TestType.Repeatability:
                    return this._device.RepeatabilitySettings.Tolerance;
            }

            throw new NotImplementedException($"Unknown test type of: '{this.CurrentTest}'");
        }

        #endregion

        #endregion
    }
}

/*
 * Computes Handbook 44 tolerances on top of the OIML tolerance model, taking each limit from the
 * boundary range's readability rather than its verification interval. It also keeps a second
 * maintenance tolerance, always calculated with the in-service division. That value is
 * recalculated in the constructor and again whenever UpdateTestLoad receives a new load. A
 * constructor flag picks which of the two values the assessment uses, and both ActualTolerance and
 * CompareTolerance switch on it. The regular tolerance's displayed decimals are tied to the
 * maintenance readability, so the two values share a precision.
 */
using System;
using JetBrains.Annotations;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using JetBrains.Annotations;
using Range = PRIRONOR.Certificates.Common.Models.Range;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.ACC.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.Processes.Implementations;

namespace NorreRo.Acc.Models.Tolerance
{
    public class Hb44Tolerance : OimlTolerance
    {
        /// <summary>
        /// Assigned only after the base constructor has run, so anything the base constructor
        /// triggers sees it as false; neither GetTolerance override here reads it.
        /// </summary>
        private readonly bool assessOnlyForMaintenanceTolerance;

        #region Fields

        [CanBeNull]
        private double? _maintenanceTolerance;

        #endregion

        #region Ctor

        /// <summary>
        /// The base constructor already fills ToleranceValue through the GetTolerance override
        /// below, and it passes useOIMLBothToleranceTypes as false.
        /// </summary>
        public Hb44Tolerance(
            IAccCertificate certificate,
            ToleranceType certificateTolerance,
            Options certificateOption,
            Action updateMaximumDeviation,
            Action updateDeviation,
            Func<double?> deviation,
            Func<double?> stdDeviation,
            double? testLoad,
            bool inServiceTolerance,
            IAccDevice device,
            double? weightTolerance,
            double? safteyFactor,
            DisplayMode displayMode,
            bool assessOnlyForMaintenanceTolerance,
            TestType? currentTest,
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
                currentTest,
                testPoint,
                tolerances)
        {
            this.assessOnlyForMaintenanceTolerance = assessOnlyForMaintenanceTolerance;
            // The maintenance tolerance always uses the in-service division, whatever
            // inServiceTolerance says.
            this.MaintenanceTolerance = this.GetTolerance(this.TestLoad, ToleranceDivision.InService);
        }

        public override object Clone()
        {
            // The clone gets no standard deviation source and recomputes ToleranceValue and
            // MaintenanceTolerance from TestLoad, so a tolerance edited by hand is not carried
            // over.
            return new Hb44Tolerance(this._certificate, this.certificateToleranceAnnex, this.certificateOption, this._updateMaximumDeviation, this.updateDeviation,
                this.deviation, null, this.TestLoad, this.InServiceTolerance, this._device, this._weightTolerance, this._safteyFactor, this.DisplayMode,
                this.assessOnlyForMaintenanceTolerance, this.CurrentTest, this.TestPoint, this.tolerances);
        }

        #endregion

        #region Properties

        public override double? ActualTolerance => this.assessOnlyForMaintenanceTolerance ? this.MaintenanceTolerance : this.ToleranceValue;

        /// <summary>
        ///     The Tolerance (for maintenance purposes)
        /// </summary>
        [CanBeNull]
        public double? MaintenanceTolerance
        {
            get
            {
                return this._maintenanceTolerance;
            }

            private set
            {
                this._maintenanceTolerance = value;
                // The format string is derived from MaintenanceToleranceReadability, which depends
                // on this value, so both notifications are needed for bound views to refresh.
                this.RaisePropertyChanged(() => this.MaintenanceTolerance);
                this.RaisePropertyChanged(() => this.MaintenanceToleranceFormatString);
            }
        }

        /// <summary>
        ///     Readability of Tolerance (for Maintenance)
        /// </summary>
        public double MaintenanceToleranceReadability
        {
            get
            {
                // Outside high resolution mode the step is 10 to the minus the larger of two
                // decimal counts. One count comes from the maintenance tolerance, or from 1 when
                // it is unset. The other comes from the boundary readability, scaled by 0.01 under
                // the changeover method. With counts 2 and 4 the result is 0.0001.
                if (!this.UseHighResolutionMode)
                {
                    return this.UseChangeoverMethod
                        ? Math.Pow(10, -Math.Max(this.MaintenanceTolerance.GetValueOrDefault(1).GetFullDecimalCount(), (this.BoundaryReadability * 0.01).GetFullDecimalCount()))
                        : Math.Pow(10, -Math.Max(this.MaintenanceTolerance.GetValueOrDefault(1).GetFullDecimalCount(), this.BoundaryReadability.GetFullDecimalCount()));
                }

                // High resolution uses a hundredth of the device readability at the test load,
                // capped at HighResolutionValue; readability 0.1 gives 0.001 unless the cap is
                // smaller.
                var readability = this._device.GetReadability(this.TestLoad, true) * 0.01;
                return Math.Min(readability, this._device.HighResolutionValue);
            }
        }

        /// <summary>
        ///     The string to show format the maintenance tolerance value
        /// </summary>
        public string MaintenanceToleranceFormatString => this.MaintenanceToleranceReadability.GetFormatString();

        /// <summary>
        ///     Indicates, to the parent view model, whether the test result should be shown
        /// </summary>
        public override bool ShowTestResult => false;

        /// <summary>
        ///     Indicates, to the parent view model, whether the tolerance should be shown
        /// </summary>
        public override bool ShowTolerance => false;

        /// <summary>
        ///     The ToleranceType
        /// </summary>
        public override ToleranceType Type
        {
            get
            {
                if (base.Type.HasFlag(ToleranceType.Customer))
                    return ToleranceType.Customer | ToleranceType.Hb44;

                return ToleranceType.Hb44;
            }
        }

        /// <summary>
        /// Selects the Handbook 44 rows in the multiplier lookup and in GetToleranceRanges.
        /// </summary>
        protected override Specification Specification => Specification.HandBook44;

        #endregion

        #region Methods

        #region Public Methods

        public override int CompareTolerance()
        {
            if (this.assessOnlyForMaintenanceTolerance)
            {
                return this.CompareMaintenanceTolerance();
            }

            return base.CompareTolerance();
        }

        /// <summary>
        /// Scales each range by Range.Readability where the OIML base uses Range.Verification.
        /// </summary>
        protected override double GetMultiplierForToleranceDetermination(Range range)
        {
            return range.Readability;
        }

        /// <summary>
        /// testPoint is ignored, and the division follows InServiceTolerance. This also runs from
        /// the base constructor, which works because it needs only the device, DeviceClass,
        /// InServiceTolerance and tolerances, all assigned by then.
        /// </summary>
        protected override double GetTolerance(double testLoad, int testPoint)
        {
            return this.GetTolerance(testLoad, this.InServiceTolerance ? ToleranceDivision.InService : ToleranceDivision.Verify);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The tolerance is the boundary range's readability times a multiplier looked up by the
        /// number of readability steps in the load. For example, load 500 with readability 0.5
        /// gives 1000 steps, and a multiplier of 2 gives 1.0.
        /// </summary>
        private double GetTolerance(double testLoad, ToleranceDivision toleranceDivision)
        {
            //find the correct Boundary range
            var range = this._device.GetBoundaryRangeByLoad(testLoad);

            // if range is null or 0 readability, return 0
            if (range == null || range.Readability == 0)
                return 0;

            var calDiv = range.Readability == 0 ? 0 : testLoad / range.Readability;
            var multiplier = this.tolerances.GetMultiplier(calDiv, this.DeviceClass, this.Specification, toleranceDivision);

            return range.Readability * multiplier;
        }

        private int CompareMaintenanceTolerance()
        {
            // Without a maintenance tolerance the result is -1.
            if (this.MaintenanceTolerance == null)
            {
                return -1;
            }

            return this.MaintenanceTolerance.Value.AlmostCompare(this.deviation());
        }

        #endregion

        /// <summary>
        ///     Tell the tolerance that a new test load has been entered so that it can update any test load values
        /// </summary>
        /// <param name="testLoad"></param>
        /// <param name="testPoint"></param>
        public override void UpdateTestLoad(double testLoad, int testPoint)
        {
            // The base call refreshes verification, ToleranceValue and readability first; the
            // maintenance tolerance is then recalculated for the same load.
            base.UpdateTestLoad(testLoad, testPoint);
            this.MaintenanceTolerance = this.GetTolerance(testLoad, ToleranceDivision.InService);
        }

        protected override double? GetToleranceValue(bool ignoreFormatting)
        {
            if (ignoreFormatting || this.UseChangeoverMethod)
            {
                return this._toleranceValue;
            }

            // Unlike the base, this recomputes ToleranceReadability, so every read of
            // ToleranceValue updates it. With decimal counts 2 for the value and 3 for the
            // maintenance readability, readability becomes 0.001 and the value is truncated to 3
            // decimals.
            this.ToleranceReadability = Math.Pow(10,
                -Math.Max(
                    this._toleranceValue.GetValueOrDefault(1).GetFullDecimalCount(),
                    this.MaintenanceToleranceReadability.GetFullDecimalCount()));
            return this._toleranceValue?.Truncate(this.ToleranceReadability.GetFullDecimalCount());
        }

        #endregion
    }
}

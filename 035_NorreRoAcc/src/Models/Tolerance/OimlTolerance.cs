/*
 * Computes OIML tolerances for a test load and holds the editable tolerance that the deviation is
 * assessed against; the Handbook 44 and manufacturer tolerances override its virtual hooks. The
 * constructor and UpdateTestLoad follow the same chain. The verification interval is looked up,
 * the virtual GetTolerance gives a raw value, and assigning ToleranceValue clamps it. That
 * assignment then recalculates ToleranceReadability in UpdateTolerance and calls back
 * updateDeviation. Reads go through GetToleranceValue, which truncates to that readability unless
 * the changeover method is active.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;
using Range = PRIRONOR.Certificates.Common.Models.Range;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.LookupFiles;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.Processes;
using NorreRo.Core.Processes.Implementations;

namespace NorreRo.Acc.Models.Tolerance
{
    /// <summary>
    ///     A class for the common methods and functions between the different acc oiml style tolerance types
    /// </summary>
    public class OimlTolerance : ToleranceBase
    {
        #region Fields
        /// <summary>
        /// Clamped, unformatted tolerance; the ToleranceValue getter formats it on each read.
        /// </summary>
        [CanBeNull]
        protected double? _toleranceValue;

        /// <summary>
        /// Invoked directly by CompareTolerance, so it must be set whenever a tolerance exists.
        /// </summary>
        [CanBeNull]
        protected Func<double?> deviation;

        [CanBeNull]
        protected Func<double?> stdDeviation;

        /// <summary>
        /// Called after every ToleranceValue assignment so the owner can recompute its deviation;
        /// may be null.
        /// </summary>
        [CanBeNull]
        protected Action updateDeviation;
        private bool _isToleranceEditable;
        private bool _customAnnexUseStandardDeviationAssessment;
        private bool _isCustomAnnexSelected;
        protected readonly IVerificationTolerancesProcess tolerances;
        private bool _useOIMLBothToleranceTypes;

        #endregion

        #region Ctor

        public OimlTolerance(IAccCertificate certificate,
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
            bool useOIMLBothToleranceTypes,
            TestType? currentTest,
            int testPoint,
            IVerificationTolerancesProcess tolerances)
            : base(certificate, certificateTolerance, certificateOption, updateMaximumDeviation, testLoad, weightTolerance, safteyFactor, displayMode, device, currentTest, false, testPoint)
        {
            // These assignments must come before GetTolerance below, because the virtual
            // GetTolerance and subclass overrides read tolerances, DeviceClass and
            // InServiceTolerance while subclass fields are still unset.
            this.updateDeviation = updateDeviation;
            this._device = device;
            this.deviation = deviation;
            // Uses exact equality, so an annex combining Customer with other flags does not count
            // as custom here, unlike the HasFlag test in Type.
            this._isCustomAnnexSelected = certificateTolerance == ToleranceType.Customer;
            this._customAnnexUseStandardDeviationAssessment = false;
            this.InServiceTolerance = inServiceTolerance;
            this.DeviceClass = this.GetDeviceClass(device);
            this.tolerances = tolerances;

            // Verification must be current before ToleranceValue is assigned, because
            // UpdateTolerance falls back to it when BoundaryVerification is 0.
            this.Verification = this.GetVerification(this.TestLoad);

            this.ToleranceValue = this.GetTolerance(this.TestLoad, testPoint);
            this._useOIMLBothToleranceTypes = useOIMLBothToleranceTypes;
        }

        public override object Clone()
        {
            // The current test type is carried over to the clone.
            return new OimlTolerance(this._certificate, this.certificateToleranceAnnex, this.certificateOption, this._updateMaximumDeviation, this.updateDeviation,
                this.deviation, this.TestLoad, this.InServiceTolerance, this._device, this._weightTolerance, this._safteyFactor, this.DisplayMode, this._useOIMLBothToleranceTypes, this.CurrentTest, this.TestPoint, this.tolerances);
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Indicates if the in service tolerances should be used
        /// </summary>
        public bool InServiceTolerance { get; }

        /// <summary>
        ///     The (adjustable) minimum tolerance
        /// </summary>
        public double MinimumToleranceValue => 0;

        public override bool ShowAdjustableTolerance => false;

        /// <summary>
        ///     Indicates to the parent view model whether tare should be enabled
        /// </summary>
        public override bool TareEnabled => true;

        /// <summary>
        ///     Indicates to the parent view model whether the tolerance should be shown
        /// </summary>
        public override bool ShowTolerance => !this._useOIMLBothToleranceTypes;

        /// <summary>
        ///     The (adjustable) maximum tolerance
        /// </summary>
        public virtual double MaximumToleranceValue => this._device.GetMaxCapacity(RangeOption.Bulk);

        /// <summary>
        ///     The tollerance auto increment value
        /// </summary>
        public double ToleranceIncrement => this.BoundaryReadability * (this.UseChangeoverMethod ? 0.1 : 1);

        /// <summary>
        ///     The ToleranceType
        /// </summary>
        public override ToleranceType Type
        {
            get
            {
                if (base.Type.HasFlag(ToleranceType.Customer))
                    return ToleranceType.Customer | ToleranceType.Oiml;

                return ToleranceType.Oiml;
            }
        }

        /// <summary>
        ///     The verification value
        /// </summary>
        public virtual double Verification { get; protected set; }

        /// <summary>
        /// Selects which specification's multipliers GetTolerance and GetToleranceRanges use.
        /// </summary>
        protected virtual Specification Specification => Specification.OIML;

        #endregion

        #region Methods

        #region Public Methods

        /// <summary>
        /// Passes GetMultiplierForToleranceDetermination as the scale for each range, so a subclass
        /// changes the ranges by overriding that method.
        /// </summary>
        public override IEnumerable<RangeTolerance> GetToleranceRanges() => VerificationTolerances.GetToleranceRanges(this.Specification, this.InServiceTolerance, this.DeviceClass, this._device, this.GetMultiplierForToleranceDetermination, true);

        /// <summary>
        ///     Tell the tolerance that a new test load has been entered so that it can update any test load values
        /// </summary>
        /// <param name="testLoad"></param>
        /// <param name="testPoint"></param>
        public override void UpdateTestLoad(double testLoad, int testPoint)
        {
            base.UpdateTestLoad(testLoad, testPoint);

            this.RaisePropertyChanged(() => this.ToleranceIncrement);
            this.RaisePropertyChanged(() => this.MinimumToleranceValue);

            // Refreshed before ToleranceValue, whose setter runs UpdateTolerance and may fall back
            // on it.
            this.Verification = this.GetVerification(testLoad);

            this.ToleranceValue = this.GetTolerance(testLoad, testPoint);
            this.UpdateTolerance();
        }

        public override void UpdateTolerance()
        {
            base.UpdateTolerance();

            // With no tolerance, ToleranceReadability is left as it was and no ToleranceValue
            // notification is raised.
            var toleranceValue = this.GetToleranceValue(true);
            if (toleranceValue == null)
                return;

            if (this.UseHighResolutionMode)
            {
                var readability = this._device.GetReadability(this.TestLoad, true) * 0.01;
                this.ToleranceReadability = Math.Min(readability, this._device.HighResolutionValue);
            }
            else
            {
                if (this.UseChangeoverMethod)
                {
                    // Under changeover, readability is a hundredth of the verification interval,
                    // using BoundaryVerification or Verification when that is 0.
                    this.ToleranceReadability = (this.BoundaryVerification == 0 ? this.Verification : this.BoundaryVerification) * 0.01;

                }
                else
                {
                    // Error-of-indication tests use a hundredth of the verification interval, and
                    // every other test, including none, uses a tenth of the boundary readability.
                    // BoundaryVerification 0.1 gives 0.001; BoundaryReadability 0.05 gives 0.005.
                    this.ToleranceReadability = this.CurrentTest == TestType.Eccentricity
                        ? this.BoundaryReadability * 0.1
                        : this.CurrentTest == TestType.ErrorOfIndication
                            ? (this.BoundaryVerification == 0 ? this.Verification : this.BoundaryVerification) * 0.01
                            : this.BoundaryReadability * 0.1;
                }
            }

            // Readability changes the truncated value the getter returns, so ToleranceValue is
            // re-announced.
            this.RaisePropertyChanged(() => this.ToleranceValue);
        }

        #endregion

        #region Protected Virtual Methods (for hb44acc)

        protected virtual string GetDeviceClass(IAccDevice device) => device.Class;

        protected virtual double GetMultiplierForToleranceDetermination(Range range) => range.Verification;

        /// <summary>
        /// x is the load in verification intervals, set to 0 when the interval is 0. The tolerance
        /// is the multiplier for x times the interval, doubled in service, and testPoint is unused.
        /// Load 1000 with interval 0.1 gives x 10000; a multiplier of 1.5 gives 0.15, or 0.3 in
        /// service.
        /// </summary>
        protected virtual double GetTolerance(double testLoad, int testPoint)
        {
            // OIML style tolerance
            var x = this.BoundaryVerification.AlmostEqual(0)
                ? 0
                : testLoad / this.BoundaryVerification;

            return this.tolerances.GetMultiplier(x, this.DeviceClass, this.Specification) * this.BoundaryVerification * (this.InServiceTolerance ? 2 : 1);
        }

        protected virtual double GetVerification(double testLoadValue) => this._device.GetVerification(testLoadValue);

        #endregion
        public override bool IsToleranceEditable
        {
            get => this._isToleranceEditable;
            set
            {
                this._isToleranceEditable = value;
                this.RaisePropertyChanged(() => this.IsToleranceEditable);
                this.RaisePropertyChanged(() => this.ToleranceValue);
            }
        }
        public override double? ToleranceValue
        {
            get => this.GetToleranceValue(false);
            set
            {
                // Clamps to between 0 and the bulk range's maximum capacity, so -0.5 stores 0;
                // null fails both lifted comparisons and is stored as null.
                if (value < this.MinimumToleranceValue)
                    this._toleranceValue = this.MinimumToleranceValue;
                else if (value > this.MaximumToleranceValue)
                    this._toleranceValue = this.MaximumToleranceValue;
                else
                    this._toleranceValue = value;

                this.RaisePropertyChanged(() => this.ToleranceValue);
                this.RaisePropertyChanged(() => this.ToleranceIncrement);
                this.RaisePropertyChanged(() => this.ToleranceDeviationResult);

                // Readability is recomputed before the owner's deviation callback runs.
                this.UpdateTolerance();
                this.updateDeviation?.Invoke();
            }
        }

        public override void SetIsToleranceEditable(bool value)
        {
            this.IsToleranceEditable = value;
        }

        public override int CompareTolerance()
        {
            // No tolerance yields -1.
            if (this.ToleranceValue == null)
                return -1;

            // Repeatability tests on a custom annex with standard-deviation assessment compare
            // against the standard deviation instead. It is rounded to a tenth of the increment,
            // so BoundaryReadability 0.1 without changeover rounds to 0.01.
            if (this._isRepTest && this._isCustomAnnexSelected && this._customAnnexUseStandardDeviationAssessment)
            {
                var readability = (this.BoundaryReadability * (this.UseChangeoverMethod ? 0.1 : 1));
                var rounded = this.stdDeviation.Invoke().Value.RoundToNearestPrecision(readability * 0.1);
                return this.ToleranceValue.Value.AlmostCompare(rounded);
            }

            return this.ToleranceValue.Value.AlmostCompare(this.deviation());
        }
        /// <summary>
        /// Truncates rather than rounds, to as many decimals as ToleranceReadability has; under the
        /// changeover method the raw value is returned unchanged.
        /// </summary>
        protected virtual double? GetToleranceValue(bool ignoreFormatting)
        {
            if (ignoreFormatting || this.UseChangeoverMethod)
            {
                return this._toleranceValue;
            }

            return this._toleranceValue?.Truncate(this.ToleranceReadability.GetFullDecimalCount());
        }

        #endregion
    }
}

/*
 * Stands for a test that has no tolerance to check: ToleranceValue is always null,
 * CompareTolerance always returns -1, and the tolerance is neither shown nor editable. It derives
 * directly from ToleranceBase with no current test, so none of the OIML calculation applies. Only
 * Type and Clone carry real data, and both come from the certificate annex and the constructor
 * inputs.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using JetBrains.Annotations;
using Range = PRIRONOR.Certificates.Common.Models.Range;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.ACC.Models;

namespace NorreRo.Acc.Models.Tolerance
{
    public class NoTolerance : ToleranceBase
    {
        #region Ctor

        /// <summary>
        /// Passes null as the current test to the base.
        /// </summary>
        public NoTolerance(IAccCertificate certificate,
            ToleranceType certificateTolerance,
            Options certificateOption,
            Action updateMaximumDeviation,
            double? testLoad,
            double? weightTolerance,
            double? safteyFactor,
            DisplayMode displayMode,
            IAccDevice device,
            int testPoint)
            : base(certificate, certificateTolerance, certificateOption, updateMaximumDeviation, testLoad, weightTolerance, safteyFactor, displayMode, device, null, false, testPoint)
        {
        }

        public override object Clone()
        {
            return new NoTolerance(this._certificate, this.certificateToleranceAnnex, this.certificateOption, this._updateMaximumDeviation, this.TestLoad, this._weightTolerance, this._safteyFactor, this.DisplayMode, this._device, this.TestPoint);
        }

        #endregion

        /// <summary>
        ///     Indicates to the parent view model whether tare should be enabled
        /// </summary>
        public override bool TareEnabled => true;

        /// <summary>
        ///     Indicates to the parent view model whether the tolerance should be shown or not
        /// </summary>
        public override bool ShowTolerance => false;

        /// <summary>
        ///     Indicates to the parent view model whether the test result should be shown or not
        /// </summary>
        public override bool ShowTestResult => false;

        /// <summary>
        ///     The ToleranceType
        /// </summary>
        public override ToleranceType Type
        {
            get
            {
                // The flags are checked in order, so an annex flagged both Customer and
                // MarylandTolerance reports Customer; anything else falls back to Class123Annex9.
                if (this.certificateToleranceAnnex.HasFlag(ToleranceType.Customer))
                    return ToleranceType.Customer;

                if (this.certificateToleranceAnnex.HasFlag(ToleranceType.MarylandTolerance))
                    return ToleranceType.MarylandTolerance;

                return ToleranceType.Class123Annex9;
            }
        }

        /// <summary>
        /// Reads always give null, and any assignment throws NotImplementedException.
        /// </summary>
        public override double? ToleranceValue { get => null; set => throw new NotImplementedException(); }

        public override bool ShowAdjustableTolerance => false;

        /// <summary>
        /// The setter discards its value, as SetIsToleranceEditable does, so this tolerance stays
        /// non-editable.
        /// </summary>
        public override bool IsToleranceEditable { get => false; set { } }

        public override int CompareTolerance() => -1;

        public override void SetIsToleranceEditable(bool value)
        {
        }

        /// <summary>
        /// Throws on every call, so callers must not request ranges from this type.
        /// </summary>
        public override IEnumerable<RangeTolerance> GetToleranceRanges() => throw new NotImplementedException();
    }
}

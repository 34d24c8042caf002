using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects
{
    /// <summary>
    /// The calibrations chosen, as entered; the dynamic calibration is always done and cannot be
    /// switched off (locked). <see cref="CalibrationServices"/> is the checked form.
    /// </summary>
    public class CalibrationServicesEssence : ValueObject
    {
        protected CalibrationServicesEssence() { }

        protected CalibrationServicesEssence(bool dynamicCalibration, bool staticCalibration)
        {
            DynamicCalibration = new Lockable<bool>(dynamicCalibration, true);
            StaticCalibration = staticCalibration;
        }

        public Lockable<bool> DynamicCalibration { get; private set; }

        public bool StaticCalibration { get; private set; }

        /// <summary>Dynamic calibration only.</summary>
        public static CalibrationServicesEssence Create() => new(true, false);

        public static CalibrationServicesEssence Create(CalibrationServicesCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            return new CalibrationServicesEssence(candidate.DynamicCalibration, candidate.StaticCalibration);
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return DynamicCalibration.Value;
            yield return StaticCalibration;
        }
    }
}

using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Common;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.ReferenceMass.ValueObjects
{
    /// <summary>
    /// Uncertainty of an article's reference mass (package calibration): its contributions, their
    /// combination and the expanded uncertainty, calculated and rounded for the report.
    /// </summary>
    public sealed class UncertaintyReferenceMass : ValueObject
    {
        public Numeric ResolutionLoadUncertainty { get; private set; }
        public Numeric ResolutionZeroLoadUncertainty { get; private set; }
        public Numeric ReferenceWeightClassUncertainty { get; private set; }
        public Numeric ReferenceWeightDriftUncertainty { get; private set; }
        public Numeric BuoyancyUncertainty { get; private set; }
        public Numeric RepeatabilityUncertainty { get; private set; }
        public UncertaintyCombined CombinedUncertainty { get; private set; }
        public UncertaintyCalculatedExpanded CalculatedExpandedUncertainty { get; private set; }
        public UncertaintyExpanded ExpandedUncertainty { get; private set; }

        private UncertaintyReferenceMass()
        {
        }

        /// <summary>
        /// The contributions as standard uncertainties, in the device's mass unit: the rounding of a reading at
        /// the load and at zero load (d / √12, the root of <see cref="ResolutionAwi"/>'s variance), the reference weights'
        /// class (MPE / √3, as <c>UncertaintyDueToReferenceMass</c>), their drift (the weights' uncertainty, at
        /// most a third of their MPE by OIML R 111, with the drift factor 1: MPE / (3√3), the form of
        /// <c>CorrectionForDriftOfWeights</c>), air buoyancy (MPE / (4√3), the adjusted form of
        /// <c>CorrectionForAirBuoyancy</c>, which needs no temperature range) and the repeatability (s / √n of the
        /// repeatability test's n readings); combined, expanded with k = 2 and rounded to two significant digits.
        /// </summary>
        internal static UncertaintyReferenceMass Create(decimal mpeSum, decimal standardDeviation, int indicationCount,
            decimal resolutionAtLoad, decimal resolutionAtZeroLoad)
        {
            var sqrt3 = Math.Sqrt(3);
            var atLoad = (double)resolutionAtLoad / (2 * sqrt3);
            var atZero = (double)resolutionAtZeroLoad / (2 * sqrt3);
            var weightClass = (double)mpeSum / sqrt3;
            var drift = (double)mpeSum / (3 * sqrt3);
            var buoyancy = (double)mpeSum / (4 * sqrt3);
            var repeatability = indicationCount > 0 ? (double)standardDeviation / Math.Sqrt(indicationCount) : 0d;

            var combined = UncertaintyCombined.CreateReferenceMass(weightClass * weightClass, drift * drift,
                repeatability * repeatability, atZero * atZero, atLoad * atLoad, buoyancy * buoyancy);
            var calculated = UncertaintyCalculatedExpanded.Create(combined);
            return new UncertaintyReferenceMass
            {
                ResolutionLoadUncertainty = Contribution(atLoad),
                ResolutionZeroLoadUncertainty = Contribution(atZero),
                ReferenceWeightClassUncertainty = Contribution(weightClass),
                ReferenceWeightDriftUncertainty = Contribution(drift),
                BuoyancyUncertainty = Contribution(buoyancy),
                RepeatabilityUncertainty = Contribution(repeatability),
                CombinedUncertainty = combined,
                CalculatedExpandedUncertainty = calculated,
                ExpandedUncertainty = UncertaintyExpanded.Create(calculated)
            };
        }

        private static Numeric Contribution(double value) =>
            new((decimal)value, AtCalibration.ValueObjects.UncertaintyAtCalibration.CalculationPrecision);

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return CombinedUncertainty;
            yield return CalculatedExpandedUncertainty;
            yield return ExpandedUncertainty;
        }
    }
}

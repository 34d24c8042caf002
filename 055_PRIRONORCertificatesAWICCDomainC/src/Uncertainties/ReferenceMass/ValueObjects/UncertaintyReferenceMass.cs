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

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return CombinedUncertainty;
            yield return CalculatedExpandedUncertainty;
            yield return ExpandedUncertainty;
        }
    }
}

using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Common;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.MeanError.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties
{
    /// <summary>
    /// Uncertainty of the mean error of one article on one lane and conveyor: its variance
    /// contributions, their combination and the expanded uncertainty.
    /// </summary>
    public sealed class UncertaintyMeanError : UncertaintyArticle
    {
        private UncertaintyMeanError(TestedArticle testedArticle) : base(testedArticle)
        {
        }

        public ResolutionAwi Resolution { get; private set; }
        public ResolutionAwiAtZeroLoad ResolutionAtZero { get; private set; }
        public StandardDeviation StandardDeviation { get; private set; }
        public UncertaintyRepeatability RepeatabilityUncertainty { get; private set; }
        public ReproducibilityMaxDifference ReproducibilityDifference { get; private set; }
        public EccentricityMaxDifference EccentricityDifference { get; private set; }
        public ReferenceMassValue ReferenceMass { get; private set; }
        public UncertaintyCombined CombinedUncertainty { get; private set; }
        public UncertaintyCalculatedExpanded CalculatedExpandedUncertainty { get; private set; }
        public UncertaintyExpanded ExpandedUncertainty { get; private set; }

        /// <summary>The same result for the article under another id.</summary>
        internal UncertaintyMeanError ForArticle(string articleId)
        {
            var copy = new UncertaintyMeanError(TestedArticle.Create(articleId, TestedArticle.LaneNumber, TestedArticle.ConveyorNumber));
            copy.Value = Value;
            copy.Resolution = Resolution;
            copy.ResolutionAtZero = ResolutionAtZero;
            copy.StandardDeviation = StandardDeviation;
            copy.RepeatabilityUncertainty = RepeatabilityUncertainty;
            copy.ReproducibilityDifference = ReproducibilityDifference;
            copy.EccentricityDifference = EccentricityDifference;
            copy.ReferenceMass = ReferenceMass;
            copy.CombinedUncertainty = CombinedUncertainty;
            copy.CalculatedExpandedUncertainty = CalculatedExpandedUncertainty;
            copy.ExpandedUncertainty = ExpandedUncertainty;
            return copy;
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            foreach (var component in base.GetEqualityComponents())
                yield return component;
            yield return CombinedUncertainty;
            yield return CalculatedExpandedUncertainty;
            yield return ExpandedUncertainty;
        }
    }
}

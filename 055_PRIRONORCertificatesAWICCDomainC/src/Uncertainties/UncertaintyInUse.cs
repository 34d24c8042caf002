using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Common;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.InUse.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties
{
    /// <summary>
    /// In-use uncertainty (of a weighing or of a reading) of one article on one lane and conveyor:
    /// the indication's mean error, the variance contributions, their combination and the expanded
    /// uncertainty.
    /// </summary>
    public sealed class UncertaintyInUse : UncertaintyArticle
    {
        private UncertaintyInUse(TestedArticle testedArticle) : base(testedArticle)
        {
        }

        public IndicationMeanError IndicationMeanError { get; private set; }
        public ResolutionAwi Resolution { get; private set; }
        public StandardDeviation StandardDeviation { get; private set; }
        public UncertaintyRepeatability RepeatabilityUncertainty { get; private set; }
        public ReproducibilityMaxDifference ReproducibilityDifference { get; private set; }
        public EccentricityMaxDifference EccentricityDifference { get; private set; }
        public StabilityAutomaticZeroSetting Stability { get; private set; }
        public TemperatureVariation TemperatureVariation { get; private set; }
        public AirDensityVariation AirDensityVariation { get; private set; }
        public DriftAwi DriftAwi { get; private set; }
        public MeanErrorCombined CombinedMeanErrorUncertainty { get; private set; }
        public UncertaintyCombined CombinedUncertainty { get; private set; }
        public UncertaintyCalculatedExpanded CalculatedExpandedUncertainty { get; private set; }
        public UncertaintyExpanded ExpandedUncertainty { get; private set; }

        /// <summary>The same result for the article under another id.</summary>
        internal UncertaintyInUse ForArticle(string articleId)
        {
            var copy = new UncertaintyInUse(TestedArticle.Create(articleId, TestedArticle.LaneNumber, TestedArticle.ConveyorNumber));
            copy.Value = Value;
            copy.IndicationMeanError = IndicationMeanError;
            copy.Resolution = Resolution;
            copy.StandardDeviation = StandardDeviation;
            copy.RepeatabilityUncertainty = RepeatabilityUncertainty;
            copy.ReproducibilityDifference = ReproducibilityDifference;
            copy.EccentricityDifference = EccentricityDifference;
            copy.Stability = Stability;
            copy.TemperatureVariation = TemperatureVariation;
            copy.AirDensityVariation = AirDensityVariation;
            copy.DriftAwi = DriftAwi;
            copy.CombinedMeanErrorUncertainty = CombinedMeanErrorUncertainty;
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

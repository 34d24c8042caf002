namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Rounding
{
    using PRIRONOR.Certificates.Shared.Domain.Services;
    using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;

    /// <summary>
    /// The rounding rules the AWICC domain asks the rounding service for by name.
    /// </summary>
    public sealed class AwiccRoundingRuleSet : RoundingRuleSet
    {
        public const string DecimalsPointFourSigFigRounding = "COMMON-DecimalsPointFourSigFigRounding";
        public const string KeepReadabilityWithDecimalsPointFourRounding = "COMMON-KeepReadabilityWithDecimalsPointFourRounding";

        public AwiccRoundingRuleSet(IDependencyProvider dependencyProvider) : base(dependencyProvider)
        {
            RegisterRule(new DecimalsPointFourSigFigRoundingRule(), DecimalsPointFourSigFigRounding);
            RegisterRule(new KeepReadabilityWithDecimalsPointFourRoundingRule(), KeepReadabilityWithDecimalsPointFourRounding);
        }
    }
}

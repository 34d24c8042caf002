using PRIRONOR.Certificates.BTR.Domain.Services.Rounding.Rules;
using PRIRONOR.Certificates.Shared.Domain.Services;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;

namespace PRIRONOR.Certificates.BTR.Domain.Services.Rounding
{
    public class BtrRoundingRuleSet : RoundingRuleSet
    {
        /// <summary> The rule name the basic test's indications round by. </summary>
        public const string BasicTestIndicationsRuleKey = "BASICTEST-Indications";

        public BtrRoundingRuleSet(IDependencyProvider dependencyProvider) : base(dependencyProvider)
        {
            RegisterRule(new IndicationRoundingRule(dependencyProvider.Resolve<IDeviceInfoProviderFactory>()), BasicTestIndicationsRuleKey);
        }
    }
}

using Castle.Windsor;
using NorreRo.Common.Domain.Installers;
using NorreRo.Common.Domain.Services;
using Xunit;
using static PRIRONOR.Certificates.Common.Utils.RoundingMath;

namespace CommonDomain.Tests
{
    public class DecimalRoundingTests
    {
        [Fact]
        public void Gross_weight_sum_and_readability_rounding_as_the_domain_installer_registers_them()
        {
            using var container = new WindsorContainer();
            container.Install(new DomainInstaller());
            var math = container.Resolve<IMathService<decimal>>();

            Assert.Equal(2.34m, math.Sum(1.3m, 1.045m, 2));
            Assert.Equal(2.35m, math.Sum(1.3m, 1.045m, 2, RoundingMode.AwayFromZero));
            Assert.Equal(12.35m, math.RoundToReadability(12.37m, 0.05m));
        }
    }
}

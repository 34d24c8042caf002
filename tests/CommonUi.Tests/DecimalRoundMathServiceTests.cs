using NorreRo.Engine.Services.Impl;
using Xunit;
using static PRIRONOR.Certificates.Common.Utils.RoundingMath;

namespace CommonUi.Tests
{
    public class DecimalRoundMathServiceTests
    {
        [Fact]
        public void RoundToReadability_rounds_the_fraction_to_readability_steps()
        {
            var service = new DecimalRoundMathService();

            Assert.Equal(2.5M, service.RoundToReadability(2.3M, 0.5M, RoundingMode.AwayFromZero));
            Assert.Equal(2M, service.RoundToReadability(2.4M, 1M, RoundingMode.AwayFromZero));
        }
    }
}

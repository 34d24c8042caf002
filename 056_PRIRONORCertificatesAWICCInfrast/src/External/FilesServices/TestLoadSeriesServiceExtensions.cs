/*
 * Turns the tuple returned by the test load range lookup into a ranged numeric, with the suggested
 * load as the value and min/max as bounds.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.FilesServices
{
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
    using PRIRONOR.Certificates.Shared.Types;

    internal static class TestLoadSeriesServiceExtensions
    {
        public static RangedNumeric ToNumeric(this (decimal suggestedLoad, decimal minLoad, decimal maxLoad) suggested)
        {
            return RangedNumeric.Create(Numeric.Create(suggested.suggestedLoad), suggested.minLoad, suggested.maxLoad);
        }

    }
}

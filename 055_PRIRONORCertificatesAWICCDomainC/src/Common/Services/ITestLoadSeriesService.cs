/*
 * Suggests a default test load plus allowed minimum and maximum for a target load, an optional
 * upper limit, a load series and a mass unit.
 */
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services
{
    public interface ITestLoadSeriesService
    {
        Task<(decimal DefaultTestLoad, decimal MinValue, decimal MaxValue)> GetSuggestedTestLoadRange(
            decimal targetLoad, decimal? limitMax, TestLoadSeriesTypes series, MassUnitOfMeasure uom);
    }
}

/*
 * Returns the non-measurable speed unit options as the non-empty lines of the
 * NonMeasurableSpeedUnits text resource, read through LoadFromResource on each call without
 * caching.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Services;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.FilesServices
{
    internal class NonMeasurableSpeedUnitFileService : FileValuesServiceBase, INonMeasurableSpeedUnitFileService
    {
        public async Task<string[]> GetNonMeasurableSppedUnitTypes(CancellationToken cancellationToken)
        {
            return await LoadFromResource("NonMeasurableSpeedUnits", cancellationToken).ConfigureAwait(false);
        }
    }
}

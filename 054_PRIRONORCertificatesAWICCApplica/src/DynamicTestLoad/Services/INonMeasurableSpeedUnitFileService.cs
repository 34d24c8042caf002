/*
 * Declares an asynchronous, cancellable lookup that returns non-measurable speed unit type names
 * as strings.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Services;

public interface INonMeasurableSpeedUnitFileService
{
    Task<string[]> GetNonMeasurableSppedUnitTypes(CancellationToken cancellationToken);
}

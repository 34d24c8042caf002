/*
 * Exposes the MID weigh cell and MID type option lists. Each is read as the non-empty lines of one
 * embedded text resource through LoadFromResource, and failures are raised as
 * InfrastructureFileServiceException.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Services;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.FilesServices
{
    internal class MIDFileService : FileValuesServiceBase, IMIDService
    {
        public async Task<string[]> GetWeighCells(CancellationToken cancellationToken)
        {
            return await LoadFromResource("MIDWeighCell", cancellationToken).ConfigureAwait(false);
        }

        public async Task<string[]> GetMIDtypes(CancellationToken cancellationToken)
        {
            return await LoadFromResource("MIDType", cancellationToken).ConfigureAwait(false);
        }
    }
}

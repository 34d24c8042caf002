/*
 * Declares two asynchronous, cancellable lookups that return string arrays: MID types and weigh
 * cells.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MID.Services;

public interface IMIDService
{
    Task<string[]> GetMIDtypes(CancellationToken cancellationToken);
    
    Task<string[]> GetWeighCells(CancellationToken cancellationToken);
}

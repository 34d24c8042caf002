/*
 * Extends IDisposable, so a unit of work fits a using block around AcceptChanges.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.DDD.Core.Infrastructure
{
    public interface IUnitOfWork: IDisposable
    {
        Task AcceptChanges(CancellationToken cancellationToken);
    }
}

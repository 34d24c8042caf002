/*
 * Wraps a Castle Windsor scope as a unit of work. AcceptChanges saves the pending changes of the
 * container supplied by the resolver, and Dispose ends the scope. Disposing does not save, so
 * changes reach the file only through AcceptChanges.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Windsor;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Api.Impl
{
  public class WindsorBasedUnitOfWork : IUnitOfWork
  {
    private readonly IAWICCContextResolver _ctxResolver;
    private readonly IDisposable _scope;

    public WindsorBasedUnitOfWork(IDisposable scope, IAWICCContextResolver ctxResolver)
    {
      _scope = scope;
      _ctxResolver = ctxResolver;
    }

    public void Dispose()
    {
      _scope.Dispose();
    }

    public async Task AcceptChanges(CancellationToken cancellationToken)
    {
      await _ctxResolver.Get().SaveChangesAsync();
    }
  }
}

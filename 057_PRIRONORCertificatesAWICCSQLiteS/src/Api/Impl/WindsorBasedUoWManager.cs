/*
 * Hands out units of work. Each one starts a new Windsor scope through BeginScope and shares the
 * same context resolver, so scoped components live until that unit of work is disposed.
 */
using Castle.MicroKernel;
using Castle.MicroKernel.Lifestyle;
using Castle.Windsor;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Api.Impl
{
  public class WindsorBasedUoWManager : IUoWManager
  {
    private readonly IAWICCContextResolver _ctxResolver;
    private readonly IWindsorContainer _windsorContainer;

    public WindsorBasedUoWManager(IWindsorContainer windsorContainer, IAWICCContextResolver ctxResolver)
    {
      _windsorContainer = windsorContainer;
      _ctxResolver = ctxResolver;
    }

    public IUnitOfWork CreateUnitOfWork()
    {
      return new WindsorBasedUnitOfWork(_windsorContainer.BeginScope(), _ctxResolver);
    }
  }
}

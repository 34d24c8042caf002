/*
 * Application info contract that also exposes its Windsor container.
 */
using PRIRONOR.Certificates.Shared.Infrastructure;
using Castle.Windsor;

namespace NorreRo.Core
{
    public interface IMiraCalApp : IAppInfo
    {
        IWindsorContainer Container { get; }
    }
}

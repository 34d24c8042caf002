/*
 * Declares a factory whose single method supplies an IApplicationEventDispatcher.
 */
namespace PRIRONOR.Certificates.DDD.Core.Application
{
    public interface IApplicationEventDispatcherFactory
    {
        IApplicationEventDispatcher CreateEventDispatcher();
    }
}

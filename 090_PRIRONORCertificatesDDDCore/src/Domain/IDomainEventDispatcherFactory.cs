/*
 * Declares a factory whose single method supplies an IDomainEventDispatcher.
 */
namespace PRIRONOR.Certificates.DDD.Core.Domain
{
    public interface IDomainEventDispatcherFactory
    {
        IDomainEventDispatcher CreateEventDispatcher();
    }

}

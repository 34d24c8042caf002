/*
 * Declares a factory whose single method supplies an IAnyEventDispatcher.
 */
namespace PRIRONOR.Certificates.DDD.Core
{
    public interface IAnyEventDispatcherFactory
    {
        IAnyEventDispatcher CreateEventDispatcher();
    }
}

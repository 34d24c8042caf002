using MediatR;

namespace PRIRONOR.Certificates.DDD.Core
{
    /// <summary> Dispatcher for events of any <see cref="INotification"/> type. </summary>
    public interface IAnyEventDispatcher : IEventDispatcher<INotification>
    {
    }
}

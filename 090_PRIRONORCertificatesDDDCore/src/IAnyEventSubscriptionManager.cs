using MediatR;

namespace PRIRONOR.Certificates.DDD.Core
{
    /// <summary> Subscriptions to events of any <see cref="INotification"/> type. </summary>
    public interface IAnyEventSubscriptionManager : IEventSubscriptionManager<INotification>
    {
    }
}

using MediatR;

namespace PRIRONOR.Certificates.DDD.Core
{
    /// <summary> Event subscription manager for generic INotification type. </summary>
    public class AnyEventSubscriptionManager :
        Impl.EventSubscriptionManager<INotification>,
        IAnyEventSubscriptionManager
    {
        /// <summary> Initializes a new instance of the <see cref="AnyEventSubscriptionManager"/> class. </summary>
        public AnyEventSubscriptionManager()
        {
        }
    }
}

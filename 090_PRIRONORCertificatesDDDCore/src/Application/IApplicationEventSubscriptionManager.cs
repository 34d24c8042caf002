using PRIRONOR.Certificates.DDD.Core.Application.Base;

namespace PRIRONOR.Certificates.DDD.Core.Application
{
    /// <summary> Subscriptions to application events. </summary>
    public interface IApplicationEventSubscriptionManager : IEventSubscriptionManager<IApplicationEvent>
    {
    }
}

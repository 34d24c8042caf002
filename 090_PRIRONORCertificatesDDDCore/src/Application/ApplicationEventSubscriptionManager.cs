/*
 * Closes the generic EventSubscriptionManager over IApplicationEvent so it can serve as
 * IApplicationEventSubscriptionManager; the constructor only calls the parameterless base one.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Impl;

namespace PRIRONOR.Certificates.DDD.Core.Application
{
    /// <summary>
    /// Implementation of event subscriptions manager
    /// </summary>
    public class ApplicationEventSubscriptionManager : EventSubscriptionManager<IApplicationEvent>, IApplicationEventSubscriptionManager
    {
        public ApplicationEventSubscriptionManager() : base()
        {
        }
    }
}

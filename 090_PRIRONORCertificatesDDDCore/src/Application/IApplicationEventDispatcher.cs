using PRIRONOR.Certificates.DDD.Core.Application.Base;

namespace PRIRONOR.Certificates.DDD.Core.Application
{
    /// <summary> Dispatcher for application events. </summary>
    public interface IApplicationEventDispatcher : IEventDispatcher<IApplicationEvent>
    {
    }
}

using MediatR;

namespace PRIRONOR.Certificates.DDD.Core
{
    /// <summary> Dispatcher for generic INotification type. </summary>
    public class AnyEventDispatcher :
        Impl.EventDispatcher<INotification>,
        IAnyEventDispatcher
    {
        /// <summary> Initializes a new instance of the <see cref="AnyEventDispatcher"/> class. </summary>
        /// <param name="mediator">Mediator.</param>
        public AnyEventDispatcher(IMediator mediator)
            : base(mediator)
        {
        }
    }
}

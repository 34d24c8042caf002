/*
 * Binds the generic EventDispatcher to IApplicationEvent and hands the injected MediatR mediator
 * to its base constructor, adding no logic of its own.
 */
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Impl;

namespace PRIRONOR.Certificates.DDD.Core.Application
{
    public class ApplicationEventDispatcher : EventDispatcher<IApplicationEvent>, IApplicationEventDispatcher
    {
        public ApplicationEventDispatcher(IMediator mediator) : base(mediator)
        {
        }
    }
}

/*
 * Publishes MediatR notifications by awaiting all handler tasks together rather than one at a
 * time.
 */
namespace PRIRONOR.Certificates.DDD.Core.Windsor.Installers
{
    using MediatR;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    internal class ConcurrentMediator : Mediator
    {
        public ConcurrentMediator(ServiceFactory serviceFactory) : base(serviceFactory) { }

        /// <summary>
        /// Finishes only after every handler task ends.
        /// </summary>
        protected override Task PublishCore(IEnumerable<Task> allHandlers) => Task.WhenAll(allHandlers);
    }
}

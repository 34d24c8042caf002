/*
 * Changes MediatR publishing so notification handlers are awaited together rather than one after
 * another.
 */
using MediatR;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.DDD.Core.Application.Base
{
    /// <summary>
    /// A mediator that deliveres notifications concurently
    /// </summary>
    public class ConcurrentMediator : Mediator
    {
        public ConcurrentMediator(ServiceFactory serviceFactory)
            : base(serviceFactory)
        {
        }

        protected override Task PublishCore(
            IEnumerable<Task> allHandlers)
        {
            // Task.WhenAll waits for every handler; if some fail, the others still finish and the
            // returned task faults with all their exceptions.
            return Task.WhenAll(allHandlers);
        }
    }
}

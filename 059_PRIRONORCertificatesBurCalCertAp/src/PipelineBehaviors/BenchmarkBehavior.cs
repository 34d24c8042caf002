using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;

namespace PRIRONOR.Certificates.BurCalCert.Application.PipelineBehaviors
{
    /// <summary>
    /// Provides a behavior for application workflow that passes the request on to the next handler.
    /// </summary>
    public class BenchmarkBehavior<TCommand, TResponse> : IPipelineBehavior<TCommand, TResponse>
    where TCommand : IRequest<TResponse>
    {
        /// <summary>
        /// Handles the request by invoking the next handler in the pipeline.
        /// </summary>
        public async Task<TResponse> Handle(TCommand request, CancellationToken cancellationToken, RequestHandlerDelegate<TResponse> next)
        {
            // Nothing is measured yet. The behavior only guards against a null delegate and
            // forwards the response unchanged.
            if (next == null)
            {
                throw new ArgumentNullException(nameof(next));
            }

            return await next().ConfigureAwait(false);
        }
    }
}

/*
 * MediatR pipeline step that runs every validator given for a command before the handler and stops
 * the request with CommandValidationException if the combined result is a failure.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using MediatR.Pipeline;
using PRIRONOR.Certificates.DDD.Core.Application.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.DDD.Core.Application.Validation
{


    public class ValidationBehavior<TCommand, TResponse> : IPipelineBehavior<TCommand, TResponse>
            where TCommand : IRequest<TResponse>
    {

        private readonly ICommandValidator<TCommand>[] _commandValidators;

        public ValidationBehavior(ICommandValidator<TCommand>[] validators)
        {
            _commandValidators = validators;
        }

        public async Task<TResponse> Handle(TCommand request, CancellationToken cancellationToken, RequestHandlerDelegate<TResponse> next)
        {
            // Checked first so that a missing delegate fails even when there are no validators.
            if (next == null)
                throw new ArgumentNullException(nameof(next));

            // A null or empty array means the command goes straight to next().
            if (_commandValidators != null && _commandValidators.Length > 0)
            {
                // All validators start before any is awaited, so they run concurrently; if one
                // throws, the await rethrows that exception and no results are used.
                var results = await Task.WhenAll(_commandValidators.Select(v => v.ValidateAsync(request, cancellationToken))).ConfigureAwait(false);
                // The fold combines the results starting from a success; its value function
                // returns Unit because only the validation state matters.
                var combined = results.Fold((x, y) => Unit.Value, ValidationStateBuilder.Pure());
                if (combined.IsFailure)
                {
                    // Throwing here means next() is never called, so the handler does not run.
                    throw new CommandValidationException(combined.Error.ToErrors());
                }
            }

            return await next().ConfigureAwait(false);

        }
    }
}

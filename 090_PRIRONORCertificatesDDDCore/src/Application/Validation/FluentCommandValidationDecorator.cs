/*
 * Wraps a command handler so that each validator supplied at construction checks the command
 * first. Any validation error stops the command with an exception before the wrapped handler runs.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.DDD.Core.Application.Validation
{
    /// <summary>
    /// Represents the decorator for the command validation.
    /// </summary>
    /// <typeparam name="TCommand">The command type.</typeparam>
    public class FluentCommandValidationDecorator<TCommand> : IRequestHandler<TCommand> where TCommand : IRequest<Unit>
    {
        private readonly ICommandValidator<TCommand>[] _commandValidators;
        private readonly IRequestHandler<TCommand> _decorated;

        public FluentCommandValidationDecorator(IRequestHandler<TCommand> decorated, ICommandValidator<TCommand>[] validators)
        {
            _commandValidators = validators;
            _decorated = decorated;
        }

        public async Task<Unit> Handle(TCommand request, CancellationToken cancellationToken)
        {
            // A null or empty validator array skips validation and passes the command straight
            // through.
            if (_commandValidators != null && _commandValidators.Any())
            {
                // Every validator runs, even after one fails, and the errors from failed results
                // are flattened into one array, so the exception reports all problems at once.
                var errors = _commandValidators
                    .Select(v => v.Validate(request))
                    .SelectMany(x => x.IsFailure ? x.Error.ToErrors() : ValidationErrorCollection.Empty)
                    .ToArray();

                if (errors.Any())
                {
                    throw new CommandValidationException(errors);
                }
            }
            // Reached only when no validator reported an error.
            return await _decorated.Handle(request, cancellationToken).ConfigureAwait(true);
        }
    }
}

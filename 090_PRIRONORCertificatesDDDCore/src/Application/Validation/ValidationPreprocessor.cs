/*
 * Pre-processor version of ValidationBehavior: MediatR runs it before the handler, it validates
 * the request the same way, and it throws CommandValidationException on failure. It has no next
 * delegate, so the request stops only because the exception propagates. If both are registered for
 * one request, its validators run twice.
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


    public class ValidationPreprocessor<TRequest> : IRequestPreProcessor<TRequest>
    {

        private readonly ICommandValidator<TRequest>[] _requestValidators;

        public ValidationPreprocessor(ICommandValidator<TRequest>[] requestValidators)
        {
            _requestValidators = requestValidators;
        }

        public async Task Process(TRequest request, CancellationToken cancellationToken)
        {
            if (_requestValidators != null && _requestValidators.Length > 0)
            {
                // The validators run concurrently; an exception from any of them propagates out of
                // Process unchanged.
                var results = await Task.WhenAll(_requestValidators.Select(v => v.ValidateAsync(request, cancellationToken))).ConfigureAwait(false);
                var combined = results.Fold((x, y) => Unit.Value, ValidationStateBuilder.Pure());
                if (combined.IsFailure)
                {
                    // The errors collected by the fold go into the exception for
                    // MediatorRequestCourier to return as a failed result.
                    throw new CommandValidationException(combined.Error.ToErrors());
                }
            }
        }
    }
}

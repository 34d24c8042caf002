/*
 * Same FluentValidation bridge, for commands that return Result<Unit, IValidationState>, which
 * means success or errors with no value. Those commands take the Result overload of Send in
 * MediatorRequestCourier, so errors raised from these rules through CommandValidationException
 * come back to the caller as a failed result instead of an exception.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using FluentValidation;
using FluentValidation.Results;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.DDD.Core.Application.Validation
{
    /// <summary>
    /// Base class for FluentValidation request validators
    /// </summary>
    /// <typeparam name="TRequest">Type being validated</typeparam>
    public abstract class FluentUnitResRequestValidator<TRequest> : AbstractValidator<TRequest>, ICommandValidator<TRequest>
        where TRequest : IRequest<Result<Unit, IValidationState>>
    {
        /// <summary>
        /// Explicit implementation, so calling Validate on the class itself still gives
        /// FluentValidation's ValidationResult.
        /// </summary>
        Result<Unit, IValidationState> ICommandValidator<TRequest>.Validate(TRequest context)
        {
            var valResult = Validate(context);
            // Errors are appended only if the rules failed, each carrying the property name,
            // message, code and attempted value.
            return ValidationStateBuilder.Pure()
                .AppendErrorsIf(!valResult.IsValid,
                    valResult.Errors.Select(x =>
                    {
                        // An ErrorSeverity in the rule's custom state sets the severity; anything
                        // else defaults to Error.
                        var severity = x.CustomState is ErrorSeverity es ? es : ErrorSeverity.Error;
                        return ValidationError.Create(x.PropertyName, x.ErrorMessage, x.ErrorCode, x.AttemptedValue,
                            severity);
                    }));
        }

        async Task<Result<Unit, IValidationState>> ICommandValidator<TRequest>.ValidateAsync(TRequest context,
            CancellationToken cancellationToken)
        {
            // Runs the rules asynchronously, including async ones, and converts failures just as
            // the synchronous method does.
            var valResult = await ValidateAsync(context, cancellationToken).ConfigureAwait(false);
            return ValidationStateBuilder.Pure()
                .AppendErrorsIf(!valResult.IsValid,
                    valResult.Errors.Select(x =>
                    {
                        var severity = x.CustomState is ErrorSeverity es ? es : ErrorSeverity.Error;
                        return ValidationError.Create(x.PropertyName, x.ErrorMessage, x.ErrorCode, x.AttemptedValue,
                            severity);
                    }));
        }
    }
}

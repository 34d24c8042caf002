/*
 * Same FluentValidation bridge as FluentRequestValidator, for requests whose response is
 * Result<TResponse, IValidationState>. Such requests go through the Result overload of Send in
 * MediatorRequestCourier. So when these rules fail and a CommandValidationException is thrown, the
 * caller gets the errors back as a failed result. TResponse appears only in the constraint, where
 * it lets the request type match.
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
    /// <typeparam name="TResponse">Request's output response type</typeparam>
    public abstract class FluentResRequestValidator<TRequest, TResponse> : AbstractValidator<TRequest>, ICommandValidator<TRequest>
        where TRequest : IRequest<Result<TResponse, IValidationState>>
    {
        /// <summary>
        /// Called through the interface; inside it, Validate(context) means AbstractValidator's
        /// method, which returns FluentValidation's ValidationResult.
        /// </summary>
        Result<Unit, IValidationState> ICommandValidator<TRequest>.Validate(TRequest context)
        {
            var valResult = Validate(context);
            // A valid result stays a plain success; otherwise every FluentValidation failure
            // becomes one ValidationError.
            return ValidationStateBuilder.Pure()
                .AppendErrorsIf(!valResult.IsValid,
                    valResult.Errors.Select(x =>
                    {
                        // Severity comes from the rule's custom state only when that state is an
                        // ErrorSeverity; otherwise it is Error.
                        var severity = x.CustomState is ErrorSeverity es ? es : ErrorSeverity.Error;
                        return ValidationError.Create(x.PropertyName, x.ErrorMessage, x.ErrorCode, x.AttemptedValue,
                            severity);
                    }));
        }

        async Task<Result<Unit, IValidationState>> ICommandValidator<TRequest>.ValidateAsync(TRequest context,
            CancellationToken cancellationToken)
        {
            // Awaits FluentValidation's asynchronous run so async rules are included, then
            // converts the same way as Validate.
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

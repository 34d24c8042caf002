/*
 * Connects FluentValidation rules to ICommandValidator for requests that implement MediatR's
 * IRequest, whose response is Unit. Subclasses declare rules as for any AbstractValidator. The
 * explicit interface methods run those rules and convert FluentValidation's ValidationResult into
 * the Result form that ValidationBehavior and ValidationPreprocessor combine.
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
    ///     Base class for FluentValidation request validators
    /// </summary>
    /// <typeparam name="TRequest"></typeparam>
    public abstract class FluentRequestValidator<TRequest> : AbstractValidator<TRequest>, ICommandValidator<TRequest>
        where TRequest : IRequest
    {
        /// <summary>
        /// Explicit implementation, so the unqualified Validate call below binds to
        /// AbstractValidator's method and does not recurse.
        /// </summary>
        Result<Unit, IValidationState> ICommandValidator<TRequest>.Validate(TRequest context)
        {
            var valResult = Validate(context);
            // Starts from a success, and appends errors only when the rules failed; each failure
            // keeps its property name, message, code and attempted value.
            return ValidationStateBuilder.Pure()
                .AppendErrorsIf(!valResult.IsValid,
                    valResult.Errors.Select(x =>
                    {
                        // A rule that attaches an ErrorSeverity as custom state keeps that
                        // severity; any other state, or none, counts as Error.
                        var severity = x.CustomState is ErrorSeverity es ? es : ErrorSeverity.Error;
                        return ValidationError.Create(x.PropertyName, x.ErrorMessage, x.ErrorCode, x.AttemptedValue,
                            severity);
                    }));
        }

        async Task<Result<Unit, IValidationState>> ICommandValidator<TRequest>.ValidateAsync(
            TRequest context,
            CancellationToken cancellationToken
        )
        {
            // Uses FluentValidation's async path so that asynchronous rules run too; the
            // conversion is the same as in the synchronous method.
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

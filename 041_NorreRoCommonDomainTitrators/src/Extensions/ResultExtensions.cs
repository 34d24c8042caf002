/*
 * Lifts plain values, booleans and single validation errors into Result types whose error side is
 * an IValidationState, all built through ValidationStateBuilder.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace NorreRo.Common.Domain.Titrators.Extensions
{
    public static class ResultExtensions
    {
        public static Result<Unit, IValidationState> ToUnit(this bool self)
        {
            // true maps to Pure() and false to Zero().
            return self ? PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder.Pure() : PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder.Zero();
        }

        public static Result<T, IValidationState> ToResult<T>(this T self)
        {
            return PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder.Pure(self);
        }

        public static IValidationState ToValidationState(this ValidationError error)
        {
            // Starts from Zero, appends the single error and returns the Error part of what
            // AppendError produces.
            return PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder.Zero().AppendError(error).Error;
        }

        public static Result<Maybe<T>, IValidationState> AsMaybe<T>(this Result<T, IValidationState> self)
        {
            // A failure is rebuilt with the same error because its value type changes. A success
            // is mapped through Maybe.From, which gives None for a null value.
            return self.IsFailure ? Result.Failure<Maybe<T>, IValidationState>(self.Error) : self.Map(Maybe<T>.From);
        }
    }
}

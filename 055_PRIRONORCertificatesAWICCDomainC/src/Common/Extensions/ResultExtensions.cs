/*
 * Unwraps a result that carries validation state, and falls back to a lazily built default when
 * the result failed.
 */
using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Extensions
{
    public static class ResultExtensions
    {
        public static T ValueOr<T>(this Result<T, IValidationState> result, Func<T> defaultValueFactory)
        {
            // Checked even when the result succeeded, so a null factory always throws.
            if (defaultValueFactory is null) throw new ArgumentNullException(nameof(defaultValueFactory));
            return result.IsSuccess
                ? result.Value
                : defaultValueFactory();
        }
    }
}

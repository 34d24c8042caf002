/*
 * Turns validation failures into readable text and adds errors to a result only when a condition
 * holds.
 */
namespace NorreRo.Common.Domain.Extensions
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using CSharpFunctionalExtensions;
    using System.Linq;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

    public static class ResultExtensions
    {
        public static string GetErrorsAsString<T>(this Result<T, IValidationState> result)
        {
            // A successful result gives an empty string, and a failure joins its errors with the
            // default newline separator.
            return result.IsFailure ? result.Error.GetErrorsAsString() : string.Empty;
        }

        public static string GetErrorsAsString(this IValidationState state, string separator = null)
        {
            if (state == null)
            {
                throw new ArgumentNullException(nameof(state));
            }

            // Each error is written as "ErrorCode: ErrorMessage", with (EMPTY) in place of a null
            // message; a null separator means Environment.NewLine.
            return string.Join(separator ?? Environment.NewLine, state.ToErrors().Select(e => $"{e.ErrorCode}: {e.ErrorMessage ?? "(EMPTY)"}"));
        }

        public static Result<T, IValidationState> AppendErrorsIf<T>(this Result<T, IValidationState> self, bool condition, Func<T, IEnumerable<ValidationError>> getErrors)
        {
            // getErrors is used only when condition is true; otherwise the result comes back
            // unchanged.
            if (condition)
            {
                return self.AppendErrors(getErrors);
            }
            return self;
        }
    }
}

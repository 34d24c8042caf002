using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Extensions
{
    public static class ValidationErrorExtensions
    {
        /// <summary>
        /// Puts a numeric id (a lane number, for instance) first among each error's attributes, so the screens
        /// can tell which row an error belongs to.
        /// </summary>
        public static IEnumerable<ValidationError> WithIdAttribute(this IEnumerable<ValidationError> errors, int id)
            => errors.Select(x => ValidationError.Create(x.PropertyName, x.ErrorMessage, x.ErrorCode, x.AttemptedValue,
                x.Severity, new object[] { id }.Concat(x.Attributes ?? Enumerable.Empty<object>()).ToArray()));
    }
}

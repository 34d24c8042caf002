/*
 * Adds required and maximum-length rules to the fluent ValidationObject. Each rule registers a
 * predicate through Must, paired with the matching shared error built from the argument name.
 */
using System;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace NorreRo.Common.Domain.Titrators.Extensions
{
    public static class ValidationObjectExtensions
    {
        public static ValidationObject<T> FieldRequired<T>
            (this ValidationObject<T> item, params object[] attributes)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            return item.Must(obj =>
                {
                    if (obj == null) return false;
                    // Non-string values pass once they are non-null. Strings must also hold a
                    // non-whitespace character, so "  " fails.
                    return !(obj is string str) || !string.IsNullOrWhiteSpace(str);
                }, CommonErrors.FieldRequiredError(item.ArgName, attributes)
            );
        }

        public static ValidationObject<string> MaxLength(this ValidationObject<string> item, int limit,
            params object[] attributes)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            // The predicate reads item.Value, not its own argument. Null or empty passes, and a
            // length equal to the limit also passes.
            return item.Must(str => string.IsNullOrEmpty(item.Value) || item.Value.Length <= limit,
                CommonErrors.MaxLengthError(item.ArgName, limit, attributes));
        }
    }
}

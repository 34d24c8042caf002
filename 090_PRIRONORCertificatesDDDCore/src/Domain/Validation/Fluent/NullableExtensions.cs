/*
 * Checks that a nullable value type argument has a value and unwraps it into a ValidationObject of
 * the underlying type, copying every error and the throw setting; a missing value becomes
 * default(T), such as 0 for int?, with the error attached.
 */
using System;
using System.Diagnostics;

namespace PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent
{
    public static class NullableExtensions
    {
        [DebuggerHidden]
        public static ValidationObject<T> NotNull<T>(this ValidationObject<T?> item, string errorCode = null) where T : struct
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            if (!item.Value.HasValue)
            {
                item.AddError($"Parameter {item.ArgName} cannot be empty", errorCode);
            }
            
            var result = new ValidationObject<T>(item.Value.GetValueOrDefault(), item.ArgName, null, item.ThrowExceptions);
            result.AddErrors(item.Errors);

            return result;
        }
    }
}

/*
 * Adds an error when a Guid argument equals Guid.Empty, which is what an unassigned Guid field
 * holds, and returns the same object for further chained checks.
 */
using System;
using System.Diagnostics;

namespace PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent
{
    public static class GuidValidationExtender
    {
        [DebuggerHidden]
        public static ValidationObject<Guid> NotEmpty(this ValidationObject<Guid> item, string errorCode = null)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            if (item.Value == Guid.Empty)
            {
                item.AddError($"Parameter {item.ArgName} cannot be empty", errorCode);
            }
            return item;
        }
    }
}

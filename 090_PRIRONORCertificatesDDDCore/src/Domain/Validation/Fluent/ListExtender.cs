/*
 * Turns a validation of a list into a validation of its Count, carrying over earlier errors and
 * the throw setting so later int checks such as GreaterThan keep the same failure state; TItem
 * must be given explicitly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent
{
    public static class ListExtender
    {
        [DebuggerHidden]
        public static ValidationObject<int> Count<TCollection, TItem>(this ValidationObject<TCollection> item)
            where TCollection : IList<TItem>
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            var result = new ValidationObject<int>(item.Value.Count, item.ArgName, null, item.ThrowExceptions);
            result.AddErrors(item.Errors);

            return result;
        }
    }
}

/*
 * Collection checks for the fluent validation chain: each method reads item.Value, records a
 * failure through AddError on the same ValidationObject and returns it so further checks can
 * follow. Reading Value throws SemanticValidationException when the object was created to throw
 * and already holds errors, so a failing check only surfaces at the next read. The count checks
 * stop enumerating once the outcome is known, so long or lazy sequences are not walked to the end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent
{
    public static class EnumerableExtender
    {
        /// <summary>
        /// Adds one error per element that fails the predicate, so three failing elements leave
        /// three identical errors; an empty collection adds none.
        /// </summary>
        [DebuggerHidden]
        public static ValidationObject<IReadOnlyCollection<TElement>> ElementsMust<TElement>(this ValidationObject<IReadOnlyCollection<TElement>> item, Predicate<TElement> predicate,
            string message, string errorCode = null, params object[] attributes)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            if (predicate == null) throw new ArgumentNullException(nameof(predicate));

            foreach (TElement element in item.Value)
            {
                if (!predicate(element))
                {
                    item.AddError(message, errorCode, attributes);
                }
            }
            return item;
        }

        /// <summary>
        /// Same per-element rule as the read-only-collection overload; TElement cannot be inferred
        /// from TCollection alone, because it appears only in the constraint and the predicate
        /// type.
        /// </summary>
        [DebuggerHidden]
        public static ValidationObject<TCollection> ElementsMust<TCollection, TElement>(this ValidationObject<TCollection> item, Predicate<TElement> predicate,
            string message, string errorCode = null, params object[] attributes)
            where TCollection : IEnumerable<TElement>
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            if (predicate == null) throw new ArgumentNullException(nameof(predicate));

            foreach (TElement element in item.Value)
            {
                if (!predicate(element))
                {
                    item.AddError(message, errorCode, attributes);
                }
            }
            return item;
        }

        [DebuggerHidden]
        public static ValidationObject<TCollection> MustHaveExactlyElements<TCollection, TElement>(this ValidationObject<TCollection> item, int cnt, string errorCode = null)
            where TCollection : IEnumerable<TElement>
        {
            // i counts the elements seen; for cnt = 2, a third element pushes i to 3, adds the
            // error and stops, while a single element leaves i = 1 and the check after the loop
            // adds it.
            int i = 0;
            if (item == null) throw new ArgumentNullException(nameof(item));

            // ReSharper disable once UnusedVariable
            foreach (TElement element in item.Value)
            {
                i++;

                if (i > cnt)
                {
                    item.AddError($"{item.ArgName} must have exactly {cnt}", errorCode, cnt);
                    break;
                }
            }
            // Also runs after the break, but then i is cnt + 1, so at most one error is added.
            if (i < cnt)
            {
                item.AddError($"{item.ArgName} must have exactly {cnt}", errorCode, cnt);
            }
            return item;
        }

        [DebuggerHidden]
        public static ValidationObject<TCollection> MustHaveElementsInRange<TCollection, TElement>(this ValidationObject<TCollection> item, int min, int max, string errorCode = null)
            where TCollection : IEnumerable<TElement>
        {
            // For min = 1 and max = 3, four elements stop the loop at the fourth with an 'up to'
            // error, while zero elements add only the 'at least' error.
            int cnt = 0;
            if (item == null) throw new ArgumentNullException(nameof(item));

            // ReSharper disable once UnusedVariable
            foreach (TElement element in item.Value)
            {
                cnt++;

                if (cnt > max)
                {
                    item.AddError($"{item.ArgName} must have up to {max}", errorCode, min, max);
                    break;
                }
            }
            if (cnt < min)
            {
                item.AddError($"{item.ArgName} must have at least {min}", errorCode, min, max);
            }
            return item;
        }

        [DebuggerHidden]
        public static ValidationObject<TCollection> MustHaveUpToElements<TCollection, TElement>(this ValidationObject<TCollection> item, int limit, string errorCode = null)
            where TCollection : IEnumerable<TElement>
        {
            // Only the upper bound is checked; enumeration ends at the first element beyond limit.
            int cnt = 0;
            if (item == null) throw new ArgumentNullException(nameof(item));

            // ReSharper disable once UnusedVariable
            foreach (TElement element in item.Value)
            {
                cnt++;

                if (cnt > limit)
                {
                    item.AddError($"{item.ArgName} must have up to {limit}", errorCode, limit);
                    break;
                }
            }
            return item;
        }

        [DebuggerHidden]
        public static ValidationObject<TCollection> MustHaveAtLeastElements<TCollection, TElement>(this ValidationObject<TCollection> item, int limit, string errorCode = null)
            where TCollection : IEnumerable<TElement>
        {
            int cnt = 0;
            if (item == null) throw new ArgumentNullException(nameof(item));

            // ReSharper disable once UnusedVariable
            foreach (TElement element in item.Value)
            {
                cnt++;

                // Returns as soon as limit elements have been seen, so for limit = 2 only two
                // elements of a long sequence are read; leaving the loop means fewer than limit
                // were found.
                if (cnt == limit) return item;
            }
            item.AddError($"{item.ArgName} must have at least {limit}", errorCode, limit);
            return item;
        }

        [DebuggerHidden]
        public static ValidationObject<TElement[]> NotNullOrEmpty<TElement>(this ValidationObject<TElement[]> item, string errorCode = null)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // Null and zero length both fail; Value is read here, so an earlier error on a
            // throwing object surfaces at this point.
            if (item.Value == null || item.Value.Length == 0)
            {
                item.AddError($"Parameter {item.ArgName} must not be empty or null", errorCode);
            }
            return item;
        }

        [DebuggerHidden]
        public static ValidationObject<IEnumerable<TElement>> NotNullOrEmpty<TElement>(this ValidationObject<IEnumerable<TElement>> item, string errorCode = null)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // Any() is used because a plain IEnumerable has no length; it pulls at most one
            // element.
            if (item.Value == null || !item.Value.Any())
            {
                item.AddError($"Parameter {item.ArgName} must not be empty or null", errorCode);
            }
            return item;
        }
    }
}

/*
 * Comparison checks for int arguments against a fixed limit; each reads Value, adds an error
 * carrying the limit as its attribute when the comparison fails and returns the same object. Equal
 * and EqualTo test the same condition with the same message, so either can be used.
 */
using System;
using System.Diagnostics;

namespace PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent
{
    public static class IntExtender
    {
        [DebuggerHidden]
        public static ValidationObject<int> Equal(this ValidationObject<int> item, int limit, string errorCode = null)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            
            if (item.Value != limit)
            {
                // The limit appears in the formatted message and is also passed as the single
                // error attribute.
                item.AddError($"Parameter {item.ArgName} must be equal to {limit}", errorCode, limit);
            }
            return item;
        }
        [DebuggerHidden]
        public static ValidationObject<int> GreaterThan(this ValidationObject<int> item, int limit, string errorCode = null)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // Strict bound: for limit 0, a Value of 0 fails and 1 passes.
            if (item.Value <= limit)
            {
                item.AddError($"Parameter {item.ArgName} must be greater than {limit}", errorCode, limit);
            }
            return item;
        }

        [DebuggerHidden]
        public static ValidationObject<int> LessThan(this ValidationObject<int> item, int limit, string errorCode = null)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // Strict bound: for limit 10, a Value of 10 fails and 9 passes.
            if (item.Value >= limit)
            {
                item.AddError($"Parameter {item.ArgName} must be less than {limit}", errorCode, limit);
            }
            return item;
        }

        [DebuggerHidden]
        public static ValidationObject<int> GreaterOrEqualTo(this ValidationObject<int> item, int limit, string errorCode = null)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // Inclusive bound: for limit 18, 18 passes and 17 fails.
            if (item.Value < limit)
            {
                item.AddError($"Parameter {item.ArgName} must be greater or equal to {limit}", errorCode, limit);
            }
            return item;
        }

        [DebuggerHidden]
        public static ValidationObject<int> EqualTo(this ValidationObject<int> item, int limit, string errorCode = null)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // Same test and message as Equal above.
            if (item.Value != limit)
            {
                item.AddError($"Parameter {item.ArgName} must be equal to {limit}", errorCode, limit);
            }
            return item;
        }

        [DebuggerHidden]
        public static ValidationObject<int> LessThanOrEqualTo(this ValidationObject<int> item, int limit, string errorCode = null)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // Inclusive bound: for limit 100, 100 passes and 101 fails.
            if (item.Value > limit)
            {
                item.AddError($"Parameter {item.ArgName} must be less or equal to {limit}", errorCode, limit);
            }
            return item;
        }
    }
}

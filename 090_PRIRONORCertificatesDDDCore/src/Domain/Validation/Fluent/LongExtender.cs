/*
 * Same set of bound checks as for int, here for long arguments; each reads Value, records an error
 * with the limit as attribute when the comparison fails and returns the object for chaining.
 * Reading Value throws first if the object throws and already holds an error.
 */
using System;
using System.Diagnostics;

namespace PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent
{
    public static class LongExtender
    {
        [DebuggerHidden]
        public static ValidationObject<long> Equal(this ValidationObject<long> item, long limit, string errorCode = null)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // Any difference fails in either direction; Equal and EqualTo keep the same test and
            // message.
            if (item.Value != limit)
            {
                // The limit is passed both inside the message text and as the single attribute.
                item.AddError($"Parameter {item.ArgName} must be equal to {limit}", errorCode, limit);
            }
            return item;
        }

        [DebuggerHidden]
        public static ValidationObject<long> GreaterThan(this ValidationObject<long> item, long limit, string errorCode = null)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // Strict bound: limit 0 rejects 0 and accepts 1.
            if (item.Value <= limit)
            {
                item.AddError($"Parameter {item.ArgName} must be greater than {limit}", errorCode, limit);
            }
            return item;
        }

        [DebuggerHidden]
        public static ValidationObject<long> LessThan(this ValidationObject<long> item, long limit, string errorCode = null)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // Strict bound: limit 1000 rejects 1000 and accepts 999.
            if (item.Value >= limit)
            {
                item.AddError($"Parameter {item.ArgName} must be less than {limit}", errorCode, limit);
            }
            return item;
        }

        [DebuggerHidden]
        public static ValidationObject<long> GreaterOrEqualTo(this ValidationObject<long> item, long limit, string errorCode = null)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // Inclusive bound: limit 1 accepts 1 and rejects 0.
            if (item.Value < limit)
            {
                item.AddError($"Parameter {item.ArgName} must be greater or equal to {limit}", errorCode, limit);
            }
            return item;
        }

        [DebuggerHidden]
        public static ValidationObject<long> EqualTo(this ValidationObject<long> item, long limit, string errorCode = null)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            if (item.Value != limit)
            {
                item.AddError($"Parameter {item.ArgName} must be equal to {limit}", errorCode, limit);
            }
            return item;
        }

        [DebuggerHidden]
        public static ValidationObject<long> LessThanOrEqualTo(this ValidationObject<long> item, long limit, string errorCode = null)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // Inclusive bound: a limit of 5000000000, beyond the int range, accepts exactly that
            // value and rejects one more.
            if (item.Value > limit)
            {
                item.AddError($"Parameter {item.ArgName} must be less or equal to {limit}", errorCode, limit);
            }
            return item;
        }
    }
}

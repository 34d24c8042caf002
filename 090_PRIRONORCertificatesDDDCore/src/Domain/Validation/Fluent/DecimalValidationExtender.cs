/*
 * Fluent range checks for decimal values held in a ValidationObject<decimal>. Each method compares
 * item.Value with a limit and, on failure, calls AddError with a message, the optional error code
 * and the limit. It then returns the same item, so calls can be chained. A failing check does not
 * stop the chain, so later checks still run and add their own errors.
 */
namespace PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent
{
    using System;
    using System.Diagnostics;

    public static class DecimalValidationExtender
    {

        [DebuggerHidden]
        public static ValidationObject<decimal> GreaterThan(this ValidationObject<decimal> item, decimal limit, string errorCode = null)
        {
            if (item == null) { throw new ArgumentNullException(nameof(item)); }

           // The message is built only when the check fails; equality counts as failure, so a
           // value of 5 against a limit of 5 adds an error.
           var message = item.Value <= limit ? $"Parameter {item.ArgName} must be greater than {limit}" : null;

           if (!string.IsNullOrEmpty(message)) { item.AddError(message, errorCode, limit); };

           return item;
        }
        [DebuggerHidden]
        public static ValidationObject<decimal> LessThan(this ValidationObject<decimal> item, decimal limit, string message = null, string errorCode = null)
        {
            if (item == null) { throw new ArgumentNullException(nameof(item)); }

            // A caller-supplied message replaces the default text; a null or empty message falls
            // back to the default.
            if (item.Value >= limit) { item.AddError(string.IsNullOrEmpty(message) ? $"Parameter {item.ArgName} must be less than {limit}" : message, errorCode, limit); };

            return item;
        }
        [DebuggerHidden]
        public static ValidationObject<decimal> EqualTo(this ValidationObject<decimal> item, decimal limit, string errorCode = null)
        {
            if (item == null) { throw new ArgumentNullException(nameof(item)); }

            // Decimal equality ignores scale, so 1.0m against a limit of 1.00m passes.
            if (item.Value != limit) { item.AddError($"Parameter {item.ArgName} must be equal to {limit}", errorCode, limit); };

            return item;
        }
        [DebuggerHidden]
        public static ValidationObject<decimal> GreaterOrEqualTo(this ValidationObject<decimal> item, decimal limit, string errorCode = null)
        {
            if (item == null) { throw new ArgumentNullException(nameof(item)); }

            if (item.Value < limit) { item.AddError($"Parameter {item.ArgName} must be greater or equal to {limit}", errorCode, limit);};

            return item;
        }
        [DebuggerHidden]
        public static ValidationObject<decimal> LessThanOrEqualTo(this ValidationObject<decimal> item, decimal limit, string errorCode = null)
        {
            if (item == null) { throw new ArgumentNullException(nameof(item)); }

            if (item.Value > limit) { item.AddError($"Parameter {item.ArgName} must be less or equal to {limit}", errorCode, limit); };

            return item;
        }
    }
}

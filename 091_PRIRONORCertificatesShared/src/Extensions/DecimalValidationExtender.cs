/*
 * Adds two chainable precision checks to fluent decimal validation. Each compares the position
 * that GetLastSignificantFractionalDigitPosition reports for the value with the given precision.
 * On a mismatch it throws SemanticValidationException naming the argument; otherwise it returns
 * the same ValidationObject for the next check.
 */
namespace PRIRONOR.Certificates.Shared.Extensions
{
    using System;
    using System.Diagnostics;
    using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

    // ReSharper disable once InconsistentNaming
    public static class DecimalValidationExtender
    {
        /// <summary>
        /// DebuggerHidden keeps the debugger from stepping into or stopping inside this check.
        /// </summary>
        [DebuggerHidden]
        public static ValidationObject<decimal> PrecisionEqual(this ValidationObject<decimal> item, decimal precision)
        {
            if(item == null)
            {
                throw new ArgumentNullException("item");
            }

            var itemPrecision = item.Value.GetLastSignificantFractionalDigitPosition();
            if(itemPrecision != precision)
            {
                throw new SemanticValidationException(string.Format("Parameter {0} must have precision equal {1}", item.ArgName, precision), item.ArgName);
            }

            return item;
        }

        [DebuggerHidden]
        public static ValidationObject<decimal> PrecisionLessThanOrEqual(this ValidationObject<decimal> item, decimal precision)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            var itemPrecision = item.Value.GetLastSignificantFractionalDigitPosition();
            // Only a larger position fails here; an equal or smaller one passes, unlike
            // PrecisionEqual, which rejects any difference.
            if (itemPrecision > precision)
            {
                throw new SemanticValidationException(string.Format("Parameter {0} must have precision less than or equal to {1}", item.ArgName, precision), item.ArgName);
            }

            return item;
        }
    }
}

/*
 * Fluent validation steps that check the scale stored in a decimal, not its count of non-zero
 * digits, so 1.50m counts as precision 2. Each step either throws SemanticValidationException
 * naming the argument or returns the same item for chaining.
 */
using System;
using System.Diagnostics;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.Shared
{
	public static class DecimalValidationExtender
	{
		[DebuggerHidden]
		public static ValidationObject<decimal> PrecisionEqual(this ValidationObject<decimal> item, decimal precision)
		{
			if (item == null)
			{
				throw new ArgumentNullException(nameof(item));
			}

			if (item.Value.GetLastSignificantFractionalDigitPosition() != precision)
			{
				throw new SemanticValidationException($"Parameter {item.ArgName} must have precision equal {precision}", item.ArgName);
			}

			return item;
		}

		[DebuggerHidden]
		public static ValidationObject<decimal> PrecisionLessThanOrEqual(this ValidationObject<decimal> item, decimal precision)
		{
			if (item == null)
			{
				throw new ArgumentNullException(nameof(item));
			}

			// For example, precision 2 accepts 1.5m and 1.50m but rejects 1.500m.
			if (item.Value.GetLastSignificantFractionalDigitPosition() > precision)
			{
				throw new SemanticValidationException($"Parameter {item.ArgName} must have precision less than or equal to {precision}", item.ArgName);
			}

			return item;
		}
	}
}

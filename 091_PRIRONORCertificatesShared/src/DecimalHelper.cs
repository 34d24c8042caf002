/*
 * Builds a decimal with the given digit at the given fractional position: CreateNumber(3) is 0.001
 * and CreateNumber(2, 5) is 0.05.
 */
using System;

namespace PRIRONOR.Certificates.Shared
{
    public static class DecimalHelper
	{
	    /// <summary>
	    /// Атомарная единица точности
	    /// </summary>
	    public static decimal CreateNumber(int precision, int significantDigitValue = 1)
		{
			return significantDigitValue / (decimal) Math.Pow(10, precision);
		}
	}
}

namespace PRIRONOR.Certificates.Shared.Extensions
{
    using System;

    /// <summary>
    /// Builds decimal step values from a precision and a digit.
    /// </summary>
    public static class DecimalHelper
    {
        /// <summary>
        /// Создает число, включающее значащую цифру (разряд =1), 0 для остального. То есть двойка в разряде третьего знака после запятой и с точностью = 3 создаст 0.002.
        /// </summary>
        /// <param name="precision">точность числа</param>
        /// <param name="significantDigitValue">разряд числа</param>
        /// <returns>Созданное число</returns>
        public static decimal CreateNumber(int precision, int significantDigitValue = 1)
        {
            // Example: precision 3 and digit 2 give 2 / 1000 = 0.002. The divisor goes through
            // double, and precision 0 returns the digit unchanged.
            return significantDigitValue / (decimal)Math.Pow(10, precision);
        }
    }
}

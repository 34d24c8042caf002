using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace PRIRONOR.Certificates.Common.Utils
{
    public static class FormatStringExtensions
    {
        /// <summary>
        /// The smallest step a number format shows: "F2" and "0.0#" give 0.01, "F0" and "0" give 1.
        /// </summary>
        public static double GetMinValueFromStringFormat(this string format)
        {
            if (string.IsNullOrWhiteSpace(format)) return 1;
            var standard = Regex.Match(format.Trim(), @"^[FfNn](\d+)$");
            var point = format.IndexOf('.');
            var decimals = standard.Success ? int.Parse(standard.Groups[1].Value)
                : point < 0 ? 0 : format.Substring(point + 1).TakeWhile(c => c == '0' || c == '#').Count();
            return Math.Round(Math.Pow(10, -decimals), decimals);
        }
    }
}

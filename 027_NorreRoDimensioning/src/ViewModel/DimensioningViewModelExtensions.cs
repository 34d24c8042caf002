using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace NorreRo.Dimensioning.ViewModel
{
    /// <summary>
    /// Helpers the dimensioning screens call on models, collections and number formats.
    /// </summary>
    internal static class DimensioningViewModelExtensions
    {
        /// <summary> Runs the action on the item (the screens copy their fields back this way). </summary>
        public static void Use<T>(this T item, Action<T> action) => action(item);

        public static void AddRange<T>(this ICollection<T> items, IEnumerable<T> range)
        {
            foreach (var item in range)
            {
                items.Add(item);
            }
        }

        /// <summary>
        /// The smallest step a number format shows: "N2" or "0.00" give 0.01, "N0" or "0" give 1.
        /// </summary>
        public static double GetMinValueFromStringFormat(this string format)
        {
            if (string.IsNullOrWhiteSpace(format))
            {
                return 1;
            }

            int decimals;
            if (char.IsLetter(format[0]))
            {
                decimals = int.TryParse(format.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out var precision) ? precision : 2;
            }
            else
            {
                var separator = format.IndexOf('.');
                decimals = separator < 0 ? 0 : format.Skip(separator + 1).TakeWhile(c => c == '0' || c == '#').Count();
            }

            return Math.Pow(10, -decimals);
        }
    }
}

using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.BurCalCert.Application.Customer
{
    /// <summary>
    /// Trims the unused trailing lines of a customer's names and addresses.
    /// </summary>
    internal static class CustomerLinesExtensions
    {
        /// <summary>
        /// Drops the trailing items that are null or blank; items before the last filled one stay.
        /// </summary>
        public static IEnumerable<T> TrimEnd<T>(this IEnumerable<T> items)
        {
            var list = items.ToList();
            var count = list.Count;
            while (count > 0 && (list[count - 1] is null || list[count - 1] is string s && string.IsNullOrWhiteSpace(s))) count--;
            return list.Take(count);
        }
    }
}

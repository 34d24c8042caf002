/*
 * Guard helpers that throw on null, default or empty arguments and otherwise return the argument
 * itself, so a guard can be chained or used inside an assignment.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace NorreRo.Common.Domain.Titrators.Extensions
{
    public static class ThrowExtensions
    {
        private const string EmptyMessage = "{0} cannot be empty";

        private const string DefaultMessage = "{0} cannot be the default value";

        /// <summary>
        /// CallerArgumentExpression fills paramName with the caller's argument text, so
        /// x.ThrowIfNull() reports "x"; a name passed explicitly, such as nameof(self), is used
        /// instead.
        /// </summary>
        public static T ThrowIfNull<T>(this T obj, [System.Runtime.CompilerServices.CallerArgumentExpression("obj")] string paramName = null) where T : class
        {
            if (obj == null)
            {
                throw new ArgumentNullException(paramName);
            }

            return obj;
        }

        /// <summary>
        /// Compares with default(T) through Equals, so 0, false or Guid.Empty throw
        /// ArgumentException with a message naming the parameter.
        /// </summary>
        public static T ThrowIfDefault<T>(this T obj, [System.Runtime.CompilerServices.CallerArgumentExpression("obj")] string paramName = null) where T : struct
        {
            return obj.Equals(default(T))
                ? throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, DefaultMessage, paramName))
                : obj;
        }

        public static string ThrowIfNullOrEmpty(this string obj, [System.Runtime.CompilerServices.CallerArgumentExpression("obj")] string paramName = null)
        {
            // Null is checked first, so null gives ArgumentNullException and only "" gives
            // ArgumentException.
            obj.ThrowIfNull(paramName);

            return obj.Length == 0
                ? throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, EmptyMessage, paramName))
                : obj;
        }

        public static IEnumerable<T> ThrowIfNullOrEmpty<T>(this IEnumerable<T> obj, [System.Runtime.CompilerServices.CallerArgumentExpression("obj")] string paramName = null)
        {
            obj.ThrowIfNull(paramName);

            // Any() starts an enumeration, so a lazy sequence is enumerated here and again by
            // whoever uses the returned object, which is the same sequence and not a copy.
            return !obj.Any()
                ? throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, EmptyMessage, paramName))
                : obj;
        }
    }
}

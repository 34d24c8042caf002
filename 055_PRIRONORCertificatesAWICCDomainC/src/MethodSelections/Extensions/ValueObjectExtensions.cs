/*
 * Helpers that number a sequence of values or wrap a value in a Lockable whose flag is false.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;

internal static class ValueObjectExtensions
{
    /// <summary>
    /// Example: 3.EnumeratedFrom&lt;int&gt;(1) yields 1, 2, 3; Cast unboxes each value lazily, so T
    /// must accept an unboxed int.
    /// </summary>
    public static IEnumerable<T> EnumeratedFrom<T>(this int count, int start) => Enumerable.Range(start, count).Cast<T>();

    public static IEnumerable<T> EnumeratedFromOne<T>(this int count) => count.EnumeratedFrom<T>(1);

    public static Lockable<T> ToDefaultLockable<T>(this T value) => new(value, false);
}

/*
 * Holds an optional number with a format string, an increment and bounds; each nullable member is
 * null when that setting is absent.
 */
using System;

namespace PRIRONOR.Certificates.DDD.Core.Application
{
    public class NumberInfo<T> where T : struct, IComparable<T>
    {
        public T? Value { get; set; }
        public String FormatString { get; set; }
        public T? Increment { get; set; }
        public T? Minimum { get; set; }
        public T? Maximum { get; set; }
    }
}

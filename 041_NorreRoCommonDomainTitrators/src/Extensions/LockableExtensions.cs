/*
 * Converts offset-aware timestamps to Lockable DateTime values. A Lockable source keeps its lock
 * flag, while a bare value is always marked locked. Only the DateTime part is kept, so the offset
 * is dropped. A null nullable input becomes a locked null.
 */
using System;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.Common.Domain.Titrators.Extensions
{
    public static class LockableExtensions
    {
        public static Lockable<DateTime> ToLockable(this Lockable<DateTimeOffset> dateTimeOffSet) =>
            new(dateTimeOffSet.Value.DateTime, dateTimeOffSet.Locked);

        public static Lockable<DateTime?> ToLockable(this Lockable<DateTimeOffset?> dateTimeOffSet) =>
            new(dateTimeOffSet.Value?.DateTime, dateTimeOffSet.Locked);

        public static Lockable<DateTime?> ToLockable(this DateTimeOffset? obj) =>
            new(obj?.DateTime, true);

        public static Lockable<DateTime> ToLockable(this DateTimeOffset obj) =>
            new(obj.DateTime, true);
    }
}

/*
 * Supplies time from the machine clock: today's date at local midnight, the current local time,
 * and the current UTC time.
 */
using System;

namespace PRIRONOR.Certificates.DDD.Core.Infrastructure;

/// <inheritdoc />
public class MachineTimeProvider : IMachineTimeProvider
{
    /// <inheritdoc />
    public DateTime GetTodayDate()
    {
        return DateTime.Today;
    }

    /// <inheritdoc />
    public DateTime GetCurrentDateTime()
    {
        return DateTime.Now;
    }

    /// <inheritdoc />
    public DateTime GetCurrentUtcDateTime()
    {
        return DateTime.UtcNow;
    }
}

/*
 * Declares three ways to read the clock, which code can call instead of DateTime directly.
 */
using System;

namespace PRIRONOR.Certificates.DDD.Core.Infrastructure
{
    public interface IMachineTimeProvider
    {
        DateTime GetTodayDate();

        DateTime GetCurrentDateTime();

        DateTime GetCurrentUtcDateTime();
    }
}

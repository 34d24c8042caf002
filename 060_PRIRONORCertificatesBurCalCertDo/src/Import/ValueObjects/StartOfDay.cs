/*
 * Holds a value object for midnight of the current day, read from an injected machine clock. Two
 * instances are equal when their dates are equal.
 */
namespace PRIRONOR.Certificates.BurCalCert.Domain.Import.ValueObjects
{
    using System;
    using System.Collections.Generic;
    using CSharpFunctionalExtensions;
    using NorreRo.Common.Domain.Titrators.Extensions;
    using DDD.Core.Infrastructure;

    public sealed class StartOfDay : ValueObject
    {
        public DateTime Value { get; private set; }

        public static StartOfDay Create(IMachineTimeProvider time)
        {
            time.ThrowIfNull(nameof(time));

            var currentTime = time.GetCurrentDateTime();
            // Date keeps the calendar day and the Kind, and sets the time to zero. For example,
            // 14:35 on a given day becomes 00:00 on that same day.
            return new StartOfDay { Value = currentTime.Date };
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Value;
        }
    }
}

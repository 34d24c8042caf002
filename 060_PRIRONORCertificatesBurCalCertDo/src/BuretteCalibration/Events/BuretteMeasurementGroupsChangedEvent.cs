/*
 * A domain event that lists the measurement groups changed by a single coordinator operation. The
 * coordinator raises it only with a non-empty collection.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Entities;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;

#nullable enable

namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Events;

public sealed record BuretteMeasurementGroupsChangedEvent : DomainEvent
{
    // ReSharper disable once MemberCanBePrivate.Global
    public required IReadOnlyCollection<BuretteMeasurementsGroup> ChangedMeasurementGroups { get; init; }
}

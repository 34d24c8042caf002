/*
 * Immutable read models summarising test progress: one entry per component with nullable as-found
 * and as-left certification dates, plus a non-nullable next certification date for the whole set,
 * all wrapped in Lockable.
 */
using System;
using System.Collections.Generic;

using NorreRo.Common.Domain.Titrators.Common.ValueObjects;

using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.TCC.Domain.Certificate.ReadModels;

public sealed record ComponentTestSummaryReadModel
{
    public required ComponentId ComponentId { get; init; }

    public required ComponentType ComponentType { get; init; }

    public required Lockable<DateTimeOffset?> AsFoundCertificationDate { get; init; }

    public required Lockable<DateTimeOffset?> AsLeftCertificationDate { get; init; }
}

public sealed record TestProgressSummaryReadModel
{
    /// <summary>
    /// Required init members force every property to be set when the record is created.
    /// </summary>
    public required IReadOnlyCollection<ComponentTestSummaryReadModel> TestSummaries { get; init; }

    public required Lockable<DateTimeOffset> NextCertificationDate { get; init; }
}

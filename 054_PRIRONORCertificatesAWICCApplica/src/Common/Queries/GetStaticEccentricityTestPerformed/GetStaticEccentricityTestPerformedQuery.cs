using MediatR;

using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetStaticEccentricityTestPerformed;

/// <summary>
/// Query
/// </summary>
public record GetStaticEccentricityTestPerformedQuery()
    : IRequest<bool>;

/*
 * MediatR request with no data, answered with a read-only collection of correction factor type
 * names.
 */
using System.Collections.Generic;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Queries.GetCorrectionFactorTypes;

public sealed record GetCorrectionFactorTypesQuery : IRequest<IReadOnlyCollection<string>>;

/*
 * Parameterless MediatR request answered with an IndicationCollectMethod; having no members, all
 * its instances compare equal.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetIndicationCollectMethod
{
    public record GetIndicationCollectMethodQuery: IRequest<IndicationCollectMethod>;
}

using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Queries.GetDynamicReproducibilityTestExists
{
    /// <summary>
    /// Used to query AWICC application layer whether a dynamic reproducibility related as Found test document exists for a particular test definition.
    /// </summary>
    public record GetDynamicReproducibilityAsFoundTestExistsQuery(CertificateTestIdDto TestId) : IRequest<bool>;
}

/*
 * Defines a MediatR request that asks for one dynamic reproducibility test by its certificate test
 * id and returns the test DTO or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Queries.GetDynamicReproducibility
{
    public record GetDynamicReproducibilityQuery(CertificateTestIdDto TestId) : IRequest<Result<DynamicReproducibilityTestDto, IValidationState>>
    {

    }
}

/*
 * Parameterless MediatR request for the electrical component data, answered with the DTO or a
 * validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetElectricalComponents
{
    public class GetElectricalComponentsQuery : IRequest<Result<ElectricalComponentDto, IValidationState>>
    {

    }
}

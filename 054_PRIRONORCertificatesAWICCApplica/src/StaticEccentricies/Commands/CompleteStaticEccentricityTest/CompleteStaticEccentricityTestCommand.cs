/*
 * Carries a static eccentricity test and its progress state as a MediatR request whose handler
 * answers with Unit on success or an IValidationState describing the failure.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;


using AwiccDtos = PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;
using ContextDto = PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.CompleteStaticEccentricityTest
{
    public class CompleteStaticEccentricityTestCommand : IRequest<Result<Unit, IValidationState>>
    {
        public AwiccDtos.StaticEccentricityDto StaticEccentricityTestDto { get; set; }

        public ContextDto.StaticTestProgressStateDto State { get; set; }
    }
}

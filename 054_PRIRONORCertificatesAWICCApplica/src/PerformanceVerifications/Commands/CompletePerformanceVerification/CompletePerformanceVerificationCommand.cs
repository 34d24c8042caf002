/*
 * MediatR request that carries a performance verification DTO to be completed. Its handler answers
 * with Unit on success, or with a validation state that describes the failure.
 */
using MediatR;

using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Candidates;



namespace PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Commands.CompletePerformanceVerification
{
    public record CompletePerformanceVerificationCommand(
        PerformanceVerificationDto Dto) 
            : IRequest<Result<Unit, IValidationState>>;
}

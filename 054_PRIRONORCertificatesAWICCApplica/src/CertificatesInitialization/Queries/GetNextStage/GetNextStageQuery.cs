/*
 * Parameterless MediatR request; sending it asks for the next stage, answered as a string or a
 * validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetNextStage
{
    public class GetNextStageQuery : IRequest<Result<string, IValidationState>>
    {
        
    }
}

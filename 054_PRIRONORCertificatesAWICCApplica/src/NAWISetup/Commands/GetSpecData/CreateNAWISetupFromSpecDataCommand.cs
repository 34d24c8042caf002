/*
 * Request that carries no data; its handler creates the NAWI setup from spec data when none is
 * stored yet.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.Commands.GetSpecData
{
    public class CreateNAWISetupFromSpecDataCommand : IRequest<Result<Unit, IValidationState>>
    {

    }
}

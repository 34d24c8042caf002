/*
 * MediatR request naming a certificate test to create; its handler yields Unit on success or an
 * IValidationState on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.CreateTest
{
    public sealed record CreateTestCommand : IRequest<Result<Unit, IValidationState>>
    {
        public CertificateTestIdDto TestId { get; set; }
    }
}

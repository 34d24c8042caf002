/*
 * MediatR request naming the certificate test to abandon, answered with a Result holding Unit on
 * success or an IValidationState on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.AbandonTest;

public record AbandonTestCommand : IRequest<Result<Unit, IValidationState>>
{
    public CertificateTestIdDto CertificateTestId { get; set; }
}

/*
 * Parameterless MediatR request whose handler returns Unit on success or an IValidationState on
 * failure.
 */
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;


namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Commands.AdjustPrintoutDataFile;

public record AdjustPrintoutDataFileCommand() :
    IRequest<Result<Unit, IValidationState>>;

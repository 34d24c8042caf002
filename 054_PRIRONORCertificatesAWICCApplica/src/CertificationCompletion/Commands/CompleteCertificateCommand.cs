/*
 * Defines a MediatR request with no fields; its response is a Result that holds Unit on success or
 * an IValidationState on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificationCompletion.Commands;

public record CompleteCertificateCommand : IRequest<Result<Unit, IValidationState>>;

/*
 * Defines a MediatR command carrying two import flags for one certificate ID; success yields only
 * Unit.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Application.Import.Commands;

public sealed record UpdateImportCommand(bool IsBalanceConnected, bool CanImportReferenceBuretteValues, string CertificateId) : IRequest<Result<Unit, IValidationState>>;

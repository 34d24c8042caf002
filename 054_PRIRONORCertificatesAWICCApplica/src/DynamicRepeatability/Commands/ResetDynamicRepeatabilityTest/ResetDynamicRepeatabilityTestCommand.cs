/*
 * A MediatR request carrying a domain test identifier, a count of repeated weighings and an audit
 * reason.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.ResetDynamicRepeatabilityTest;

/// <summary>
/// It takes the domain CertificateTestId value object, not a DTO, and returns the same
/// Unit-or-validation-state result.
/// </summary>
public record ResetDynamicRepeatabilityTestCommand
( CertificateTestId TestId,
  int NumberOfRepeatedWeighings,
  string AuditReason ) : IRequest<Result<Unit, IValidationState>>;

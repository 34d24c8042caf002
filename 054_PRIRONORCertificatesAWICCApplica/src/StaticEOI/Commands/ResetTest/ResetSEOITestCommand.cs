/*
 * MediatR request pairing a static test progress state with an audit reason string.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.ResetTest;

/// <summary>
/// The Result holds Unit on success and an IValidationState otherwise.
/// </summary>
public record ResetSEOITestCommand(StaticTestProgressStateDto State, string AuditReason) : IRequest<Result<Unit, IValidationState>>;

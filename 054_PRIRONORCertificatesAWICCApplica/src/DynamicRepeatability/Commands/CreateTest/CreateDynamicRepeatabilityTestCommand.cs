/*
 * A MediatR request whose only data is a certificate test identifier, passed as an application
 * DTO.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.CreateTest;

/// <summary>
/// Its handler returns a Result holding Unit on success or an IValidationState on failure.
/// </summary>
public sealed record CreateDynamicRepeatabilityTestCommand
( CertificateTestIdDto CertificateTestId) : IRequest<Result<Unit, IValidationState>>;

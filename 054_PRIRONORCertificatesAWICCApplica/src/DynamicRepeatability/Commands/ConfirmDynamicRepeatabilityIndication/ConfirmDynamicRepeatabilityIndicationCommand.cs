/*
 * A MediatR request that confirms one indication value within a certificate test and returns
 * either Unit or a validation state.
 */
using System;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.ConfirmDynamicRepeatabilityIndication;

/// <summary>
/// The certificate test id and the indication's Guid together pick the indication to confirm, and
/// Value is the decimal value to confirm for it. Reason defaults to null, so callers may leave it
/// out.
/// </summary>
public record ConfirmDynamicRepeatabilityIndicationCommand(
                                    CertificateTestIdDto CertificateTestId,
                                    Guid IndicationId,
                                    decimal Value,
                                    string? Reason = null
                                 )
                      : IRequest<Result<Unit, IValidationState>>;

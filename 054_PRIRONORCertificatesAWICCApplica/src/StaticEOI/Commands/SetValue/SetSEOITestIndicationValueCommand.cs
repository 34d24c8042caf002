/*
 * A MediatR request carrying a new value for one indication, identified by its Guid, within a
 * static test's progress state.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SetValue;

/// <summary>
/// Success yields Unit; failure carries an IValidationState.
/// </summary>
public record SetSEOITestIndicationValueCommand(StaticTestProgressStateDto State,
                                               Guid IndicationId,
                                               Decimal Value): IRequest<Result<Unit,
IValidationState>>;

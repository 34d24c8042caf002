/*
 * Defines a MediatR request that pairs a static test progress state with the Guid of an
 * indication.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SetPreviousIndicationRange;

/// <summary>
/// The indication is named by IndicationId; success yields Unit, otherwise an IValidationState.
/// </summary>
public record SetPreviousSEOIIndicationRangeCommand(StaticTestProgressStateDto State, Guid IndicationId) : IRequest<Result<Unit, IValidationState>>;

/*
 * Describes a MediatR request that carries a new decimal Value for the indication with the given
 * Id, together with its weighing range and the test's progress state.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

// ReSharper disable once CheckNamespace
namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetIndication;

/// <summary>
/// The handler answers with Unit on success or an IValidationState on failure.
/// </summary>
public record SetStaticRepeatabilityIndicationCommand(
    Guid Id,
    decimal Value,
    WeighingRangeId RangeId,
    StaticTestProgressStateDto State,
    int RangeNo)
    : IRequest<Result<MediatR.Unit, IValidationState>>;

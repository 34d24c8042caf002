/*
 * A MediatR request carrying the current static test progress state, a range number and an
 * indication id; its handler answers with either Unit on success or a validation state.
 */
using System;
using AutoMapper;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetPreviousIndicationRange;

public record SetPreviousStaticRepeatabilityIndicationRangeCommand(StaticTestProgressStateDto State, int RangeNo, Guid IndicationId) : IRequest<Result<Unit, IValidationState>>;

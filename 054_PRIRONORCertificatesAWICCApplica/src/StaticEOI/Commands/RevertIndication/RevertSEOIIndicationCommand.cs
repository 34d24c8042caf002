/*
 * MediatR request naming one indication by its Guid within a given static test progress state.
 */
using System;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.RevertIndication;

/// <summary>
/// It replies with Unit or an IValidationState, like the other commands here.
/// </summary>
public record RevertSEOIIndicationCommand(StaticTestProgressStateDto State, Guid IndicationId) : IRequest<Result<Unit, IValidationState>>;

/*
 * Defines a MediatR request that pairs a static test progress state with a count of weighings.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SetNumberOfTestPoints;
/// <summary>
/// Success yields Unit; a failure carries an IValidationState instead.
/// </summary>
public record SetSEOINumberOfTestPointsCommand(StaticTestProgressStateDto State, int NumberOfWeighings) : IRequest<Result<Unit, IValidationState>>;

/*
 * Defines a MediatR request carrying stage, lane, conveyor and weighing count, answered by a
 * handler with a test order or a validation state.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Queries.GetStaticEccentricityTestOrder;

/// <summary>
/// Being a positional record, two queries with the same four values compare equal.
/// </summary>
public record GetStaticEccentricityTestOrderQuery(string Stage, int LaneNumber, int ConveyorNumber, int NumberOfWeighings) : IRequest<Result<TestOrderDto, IValidationState>>;

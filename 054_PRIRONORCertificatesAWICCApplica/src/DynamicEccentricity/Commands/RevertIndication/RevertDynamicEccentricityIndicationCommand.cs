/*
 * MediatR request asking to revert one dynamic eccentricity indication, picked out by
 * IndicationId.
 */
using System;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.RevertIndication;

/// <summary>
/// A handler answers with Unit on success or an IValidationState on failure.
/// </summary>
public record RevertDynamicEccentricityIndicationCommand(
	string Stage,
	string ArticleId,
	int ConveyorNumber,
	int LaneNumber,
	Guid IndicationId
) : IRequest<Result<Unit, IValidationState>>;

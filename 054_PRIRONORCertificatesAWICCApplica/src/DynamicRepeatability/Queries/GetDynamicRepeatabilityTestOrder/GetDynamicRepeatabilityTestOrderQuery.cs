/*
 * Defines the request for a dynamic repeatability test order. It carries the stage, lane,
 * conveyor, article and number of weighings, and the reply is either a TestOrderDto or a
 * validation state.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicRepeatabilityTestOrder;

public record GetDynamicRepeatabilityTestOrderQuery(string Stage,
  int LaneNumber,
  int ConveyorNumber,
  string ArticleId,
  int NumberOfWeighings) : IRequest<Result<TestOrderDto, IValidationState>>;

/*
 * Static test progress snapshot: stage, lane and conveyor, with no article.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;


public sealed record StaticTestProgressStateDto(string Stage, int LaneNumber, int ConveyorNumber);

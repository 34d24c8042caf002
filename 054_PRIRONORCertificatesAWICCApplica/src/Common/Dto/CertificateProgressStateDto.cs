/*
 * Immutable snapshot of a certificate's progress: stage, article, lane and conveyor.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;


public sealed record CertificateProgressStateDto(string Stage, string ArticleId, int LaneNumber, int ConveyorNumber);

/*
 * MediatR request to start an article calibration: UseExternalScale picks the target and
 * TargetConveyorId is passed on.
 */
using System;
using MediatR;
using PRIRONOR.Certificates.AWICC.SharedTypes;

namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Commands;

public class CreateArticleCalibrationCommand : IRequest
{
    public Guid ArticleId { get; set; }
    public bool UseExternalScale { get; set; }
    public ConveyorId TargetConveyorId { get; set; }
}

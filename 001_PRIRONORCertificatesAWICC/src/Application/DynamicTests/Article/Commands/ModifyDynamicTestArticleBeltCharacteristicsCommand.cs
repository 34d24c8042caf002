/*
 * MediatR request holding one article's belt figures: specified speed and throughput, plus the
 * selected and measured belt speeds.
 */
using System;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Commands;

public class ModifyDynamicTestArticleBeltCharacteristicsCommand : IRequest
{
    public Guid ArticleId { get; set; }
    public decimal SpecifiedBeltSpeed { get; set; }
    public decimal SpecifiedThroughput { get; set; }
    public decimal SelectedBeltSpeed { get; set; }
    public decimal MeasuredBeltSpeed { get; set; }
}

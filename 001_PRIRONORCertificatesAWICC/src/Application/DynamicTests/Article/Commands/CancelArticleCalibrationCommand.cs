/*
 * MediatR request naming the article whose pending calibration entry is removed.
 */
using MediatR;
using System;

namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Commands;

public class CancelArticleCalibrationCommand : IRequest
{
    public Guid ArticleId { get; set; }
}

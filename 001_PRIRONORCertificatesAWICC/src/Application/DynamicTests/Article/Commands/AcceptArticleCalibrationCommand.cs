/*
 * MediatR request naming the article whose stored calibration gets attached and committed.
 */
using MediatR;
using System;

namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Commands;

public class AcceptArticleCalibrationCommand : IRequest
{
    public Guid ArticleId { get; set; }
}

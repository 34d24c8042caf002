/*
 * Carries the id of the article whose calibration data a MediatR handler returns as
 * ArticleCalibrationDto.
 */
namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Queries
{
    using System;
    using MediatR;
    using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic;

    public class GetDynamicTestArticleCalibrationQuery: IRequest<ArticleCalibrationDto>
    {
        public Guid ArticleId { get; set; }
    }
}

/*
 * MediatR request carrying an article id and calibration values to change: correction factor,
 * pre-weight, test load, and two static and two dynamic readings. The decimal values are nullable.
 */
using System;
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Commands;

public class ModifyArticleCalibrationCommand : IRequest
{
    public Guid ArticleId { get; set; }

    public decimal? CorrectionFactor { get; set; }

    public decimal? PreWeight { get; set; }

    public TestLoadDto TestLoad { get; set; }

    public decimal? StaticReading1 { get; set; }
    public decimal? StaticReading2 { get; set; }
    public decimal? DynamicReading1 { get; set; }
    public decimal? DynamicReading2 { get; set; }
}

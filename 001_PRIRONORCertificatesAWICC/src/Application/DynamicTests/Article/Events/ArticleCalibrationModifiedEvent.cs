/*
 * MediatR notification carrying an article id and its modified calibration as an
 * ArticleCalibrationDto.
 */
using System;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic;

namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Events;

public class ArticleCalibrationModifiedEvent : INotification
{
    public Guid ArticleId { get; set; }
    public ArticleCalibrationDto ModifiedCalibration { get; set; }
}

/*
 * MediatR notification carrying an article id and its accepted calibration as an
 * ArticleCalibrationDto.
 */
using System;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic;

namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Events;

public class ArticleCalibratedEvent : INotification
{
    public Guid ArticleId { get; set; }
    public ArticleCalibrationDto AcceptedCalibration { get; set; }
}

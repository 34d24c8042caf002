/*
 * Stores an accepted article calibration as an ArticleCalibration row linked to its article. A
 * test-load service and a numeric-value service are built for the current resolver. The
 * calibration's test load and its seven numeric readings are each written through these services,
 * and the reference id that each create call returns goes into the row. The target conveyor is
 * split into nullable conveyor and lane numbers. The finished row is then added to
 * ArticleCalibrationSet, with no save call in this handler.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Events;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using MediatR;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;
using PRIRONOR.Certificates.Shared;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.EventHandlers.DynamicTests.Article
{
    /// <summary>
    ///     Handles <see cref="ArticleCalibratedEvent" /> notification
    /// </summary>
    public class ArticleCalibratedEventHandler : INotificationHandler<ArticleCalibratedEvent>
    {
        private readonly IAWICCContextResolver _ctxResolver;
        /// <summary>
        /// Used once per Handle call to build the test-load service that stores the calibration's
        /// test load and returns its reference id.
        /// </summary>
        private readonly ITestLoadServiceFactory _testLoadServiceFactory;
        /// <summary>
        /// Used once per Handle call to build the numeric-value service that stores each
        /// calibration reading and returns a reference id for it.
        /// </summary>
        private readonly INumericValueServiceFactory _numericValueServiceFactory;

        public ArticleCalibratedEventHandler
            (IAWICCContextResolver ctxResolver, ITestLoadServiceFactory testLoadServiceFactory,
             INumericValueServiceFactory numericValueServiceFactory)
        {
            _ctxResolver = ctxResolver ?? throw new ArgumentNullException(nameof(ctxResolver));
            _testLoadServiceFactory = testLoadServiceFactory;
            _numericValueServiceFactory = numericValueServiceFactory;
        }

        ///<inheritdoc />
        public Task Handle(ArticleCalibratedEvent notification, CancellationToken cancellationToken)
        {
            // Both services get the resolver rather than a context, so they look up the context
            // themselves. They are created fresh for each notification.
            var tls = _testLoadServiceFactory.CreateService(_ctxResolver);
            var nvs = _numericValueServiceFactory.CreateService(_ctxResolver);
            var calibration = notification.AcceptedCalibration;
            // Conveyor and lane are both null when TargetConveyorId equals ConveyorId.Empty.
            // Otherwise they take its ConveyorNo and LaneNo. For example, a non-empty id with
            // conveyor 2 and lane 1 stores 2 and 1. The create calls run in initializer order,
            // test load first, so each referenced value is stored before the row that points to
            // it.
            ArticleCalibration entity = new ArticleCalibration
                                        {
                                            ArticleId = GuidKeyHelper.ToKey(notification.ArticleId),
                                            TargetConveyor = calibration.TargetConveyorId == ConveyorId.Empty
                                                                 ? (int?)null
                                                                 : calibration.TargetConveyorId.ConveyorNo,
                                            TargetLane = calibration.TargetConveyorId == ConveyorId.Empty
                                                             ? (int?)null
                                                             : calibration.TargetConveyorId.LaneNo,

                                            TestLoadRefId =
                                                tls.CreateTestLoad(calibration.TestLoad),
                                            CorrFactorNumRefId =
                                                nvs.CreateNumericValue(calibration.CorrectionFactor),
                                            ActValueNumRefId =
                                                nvs.CreateNumericValue(calibration.ActualValue),
                                            DynReading1NumRefId =
                                                nvs.CreateNumericValue(calibration.DynamicReading1),
                                            DynReading2NumRefId =
                                                nvs.CreateNumericValue(calibration.DynamicReading2),
                                            StaticReading1NumRefId =
                                                nvs.CreateNumericValue(calibration.StaticReading1),
                                            StaticReading2NumRefId =
                                                nvs.CreateNumericValue(calibration.StaticReading2),
                                            PreWeightNumRefId =
                                                nvs.CreateNumericValue(calibration.PreWeight),
                                            ExtScale = calibration.UseExternalScaleForCalibration,
                                        };
            // The context is fetched only after all referenced values have been created, and the
            // calibration row is added last.
            var ctx = _ctxResolver.Get();
            ctx.ArticleCalibrationSet.Add(entity);
            return Task.CompletedTask;
        }
    }
}

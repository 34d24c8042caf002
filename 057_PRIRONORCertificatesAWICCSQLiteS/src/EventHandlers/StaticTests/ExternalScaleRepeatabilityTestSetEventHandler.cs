/*
 * Stores an external-scale repeatability test from an ExternalScaleRepeatabilityTestSetEvent into
 * the AWICC context. Handle asks the static tests repository for the current test id. An empty id
 * creates a new RepeatabilityTest row; otherwise the existing row is found and its test-load and
 * numeric-value references are updated. The row's lane, range, conveyor and stage are then taken
 * from the event, and its indications are brought in line with the event's list.
 */
using PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Events;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Enums;
using MediatR;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.EventHandlers.StaticTests
{
    /// <summary>
    /// Обработчик для события <see cref="ExternalScaleRepeatabilityTestSetEvent"/>
    /// </summary>
    public class ExternalScaleRepeatabilityTestSetEventHandler :
        INotificationHandler<ExternalScaleRepeatabilityTestSetEvent>
    {
        /// <summary>
        /// The context resolver is read directly and is also handed to both service factories, so
        /// the services are created from the same resolver the handler uses.
        /// </summary>
        private readonly IAWICCContextResolver _ctxResolver;
        private readonly IStaticTestsRepository _staticTestsRepository;
        private readonly ITestLoadServiceFactory _testLoadServiceFactory;
        private readonly INumericValueServiceFactory _numericValueServiceFactory;

        /// <summary>
        /// Инициализирует объект <see cref="ExternalScaleRepeatabilityTestSetEventHandler"/>
        /// </summary>
        /// <param name="ctxResolver"></param>
        /// <param name="staticTestsRepository"></param>
        /// <param name="testLoadServiceFactory"></param>
        /// <param name="numericValueServiceFactory"></param>
        public ExternalScaleRepeatabilityTestSetEventHandler(
            IAWICCContextResolver ctxResolver,
            IStaticTestsRepository staticTestsRepository,
            ITestLoadServiceFactory testLoadServiceFactory,
            INumericValueServiceFactory numericValueServiceFactory)
        {
            _ctxResolver = ctxResolver ?? throw new ArgumentNullException(nameof(ctxResolver));
            _staticTestsRepository = staticTestsRepository ?? throw new ArgumentNullException(nameof(staticTestsRepository));
            _testLoadServiceFactory = testLoadServiceFactory ?? throw new ArgumentNullException(nameof(testLoadServiceFactory));
            _numericValueServiceFactory = numericValueServiceFactory ?? throw new ArgumentNullException(nameof(numericValueServiceFactory));
        }

        #region Implementation of INotificationHandler<in ExternalScaleRepeatabilityTestSetEvent>

        /// <summary>
        /// Обработка события
        /// </summary>
        /// <param name="notification">Данное события.</param>
        /// <param name="cancellationToken">Признак отмены.</param>
        public async Task Handle(ExternalScaleRepeatabilityTestSetEvent notification, CancellationToken cancellationToken)
        {
            AWICCRootContainer ctx = _ctxResolver.Get();
            ITestLoadService tls = _testLoadServiceFactory.CreateService(_ctxResolver);
            INumericValueService nvs = _numericValueServiceFactory.CreateService(_ctxResolver);

            var dto = notification.RepeatabilityTest;
            // The event's Id becomes a storage key here. It is the Id of a newly created row and
            // the first lookup key for an existing one.
            var testId = GuidKeyHelper.ToKey(dto.Id);
            RepeatabilityTest repTest = null;
            RepeatabilityIndication[] indications;
            // ConfigureAwait(true) resumes on the captured context, if there is one.
            // StaticTestId.Empty means the repository holds no external-scale repeatability test
            // yet.
            StaticTestId staticTestId = await _staticTestsRepository.GetExternalScaleRepTestId(cancellationToken).ConfigureAwait(true);
            if (staticTestId == StaticTestId.Empty)
            {
                repTest = new RepeatabilityTest();
                ctx.RepeatabilityTestSet.Add(repTest);
                repTest.TestLoadRefId = tls.CreateTestLoad(dto.TestLoad);
                repTest.StdDevNumRefId = nvs.CreateNumericValue(dto.StandardDeviation);
                repTest.RangeNumRefId = nvs.CreateNumericValue(dto.Range);
                repTest.Id = testId;
            }
            else
            {
                bool asFound = staticTestId.Stage == CertificateStage.AsFound;
                // Lookup is by the event's key first. If that misses, the row is matched on the
                // lane, conveyor and range from the repository's id and on its stage, where
                // AsFound is true only for CertificateStage.AsFound. First throws
                // InvalidOperationException when neither lookup finds a row.
                repTest = ctx.RepeatabilityTestSet.Find(testId)
                          ?? ctx.RepeatabilityTestSet.First(rt =>
                              rt.LaneNo == staticTestId.RangeId.LaneNo
                              && rt.ConveyorNo == staticTestId.RangeId.ConveyorNo
                              && rt.RangeNo == staticTestId.RangeId.RangeNo
                              && rt.AsFound == asFound);
                // Each update call returns the reference id to keep, and that id is written back
                // to the row.
                repTest.TestLoadRefId = tls.UpdateTestLoad(repTest.TestLoadRefId, dto.TestLoad);
                repTest.StdDevNumRefId = nvs.UpdateNumericValue(repTest.StdDevNumRefId, dto.StandardDeviation);
                repTest.RangeNumRefId = nvs.UpdateNumericValue(repTest.RangeNumRefId, dto.Range);
            }
            // These fields come from the event's own TestId, not from the repository's id, and
            // they overwrite the row in both branches. A row found by the fallback keeps its
            // stored Id but takes the event's lane, range and stage.
            repTest.LaneNo = dto.TestId.RangeId.LaneNo;
            repTest.RangeNo = dto.TestId.RangeId.RangeNo;
            repTest.ConveyorNo = dto.TestId.RangeId.ConveyorNo;
            repTest.AsFound = dto.TestId.Stage == CertificateStage.AsFound;
            // The stored indications are copied to an array so that removals from the set inside
            // the loop leave this sequence unchanged. The second loop matches against the same
            // snapshot.
            indications = repTest.Indications.ToArray();
            foreach (RepeatabilityIndication ind in indications)
            {
                // An indication is kept only if some incoming reading's key, built from
                // ReadingId.PointId.TestId.Id, equals its Id. Its numeric value is deleted before
                // the row itself. Example: stored A and B with incoming B and C deletes A here,
                // then updates B and adds C below.
                if (!dto.Indications.Any(i => ind.Id == GuidKeyHelper.ToKey(i.ReadingId.PointId.TestId.Id)))
                {
                    nvs.DeleteNumericValue(ind.IndicationNumRefId);
                    ctx.RepeatabilityIndicationSet.Remove(ind);
                }
            }
            foreach (var indValue in dto.Indications)
            {
                var key = GuidKeyHelper.ToKey(indValue.ReadingId.PointId.TestId.Id);
                var actualInd = indications.FirstOrDefault(eInd => eInd.Id == key);
                if (actualInd == null)
                {
                    // New indications point at the Id of the stored test row, including a row found
                    // by the fallback search.
                    actualInd = new RepeatabilityIndication
                    {
                        Id = key,
                        OrderNo = (short)indValue.ReadingId.ReadingNo,
                        IndicationNumRefId = nvs.CreateNumericValue(indValue.Indication),
                        RepeatabilityTestId = repTest.Id
                    };
                    ctx.RepeatabilityIndicationSet.Add(actualInd);
                    continue;
                }

                actualInd.IndicationNumRefId = nvs.UpdateNumericValue(actualInd.IndicationNumRefId, indValue.Indication);
                actualInd.OrderNo = (short)indValue.ReadingId.ReadingNo;
            }
        }

        #endregion
    }
}

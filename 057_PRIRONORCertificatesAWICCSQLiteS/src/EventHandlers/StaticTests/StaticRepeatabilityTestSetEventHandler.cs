/*
 * Creates or updates one static repeatability test and brings its indications in line with the
 * event's DTO. The repository's existence check picks the branch. A new test gets freshly created
 * test-load and numeric-value references. An existing test is found by its key, or else by lane,
 * conveyor, range and stage, and its references are updated. Both branches then set the location
 * and stage fields from the DTO. After that, stored indications missing from the DTO are deleted
 * together with their numeric values, and the DTO's indications are either created or updated.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.StaticTests.Repeatability.Events;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Static;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.EventHandlers.StaticTests
{
    /// <summary>
    /// All three services are created per notification from the same resolver as the context, and
    /// all four dependencies are null-checked in the constructor.
    /// </summary>
    public class
        StaticRepeatabilityTestSetEventHandler : INotificationHandler<
            StaticRepeatabilityTestSetEvent>
    {
        private readonly IAWICCContextResolver _ctxResolver;
        private readonly IStaticTestsRepository _staticTestsRepository;
        private readonly ITestLoadServiceFactory _testLoadServiceFactory;
        private readonly INumericValueServiceFactory _numericValueServiceFactory;

        public StaticRepeatabilityTestSetEventHandler(IAWICCContextResolver ctxResolver,
            IStaticTestsRepository staticTestsRepository, ITestLoadServiceFactory testLoadServiceFactory,
            INumericValueServiceFactory numericValueServiceFactory)
        {
            _ctxResolver = ctxResolver ?? throw new ArgumentNullException(nameof(ctxResolver));
            _staticTestsRepository = staticTestsRepository ??
                                     throw new
                                         ArgumentNullException(nameof(staticTestsRepository));
            _testLoadServiceFactory = testLoadServiceFactory ??
                                      throw new
                                          ArgumentNullException(nameof(testLoadServiceFactory));
            _numericValueServiceFactory = numericValueServiceFactory ??
                                          throw new
                                              ArgumentNullException(nameof(numericValueServiceFactory));
        }

        public async Task Handle(StaticRepeatabilityTestSetEvent notification,
            CancellationToken cancellationToken)
        {
            var ctx = _ctxResolver.Get();
            var tls = _testLoadServiceFactory.CreateService(_ctxResolver);
            var nvs = _numericValueServiceFactory.CreateService(_ctxResolver);

            var dto = notification.RepeatabilityTest;


            StaticTestId staticTestId = dto.TestId;
            string testId = GuidKeyHelper.ToKey(dto.Id);
            RepeatabilityTest entity = null;
            // The repository is asked with the DTO's StaticTestId, and its answer alone decides
            // whether a new row is built or an existing one is looked up.
            bool pointExists =
                await _staticTestsRepository.CheckRepTestExists(dto.TestId, cancellationToken);
            if (!pointExists)
            {
                entity = new RepeatabilityTest();
                // The entity is added to the set before its fields are filled. The set holds the
                // same reference, so the later assignments reach the added row.
                ctx.RepeatabilityTestSet.Add(entity);
                entity.TestLoadRefId = tls.CreateTestLoad(dto.TestLoad);
                entity.StdDevNumRefId = nvs.CreateNumericValue(dto.StandardDeviation);
                entity.RangeNumRefId = nvs.CreateNumericValue(dto.Range);
                entity.Id = GuidKeyHelper.ToKey(dto.Id);
            }
            else
            {
                bool asFound = staticTestId.Stage == CertificateStage.AsFound;
                // Find is tried first with the converted DTO Id. If that misses, First matches on
                // lane, conveyor, range and stage, with asFound true only for
                // CertificateStage.AsFound. If neither matches, First throws
                // InvalidOperationException.
                entity = ctx.RepeatabilityTestSet.Find(testId) ?? ctx.RepeatabilityTestSet.First
                             (rt =>
                                  rt.LaneNo == staticTestId.RangeId.LaneNo &&
                                  rt.ConveyorNo == staticTestId.RangeId.ConveyorNo &&
                                  rt.RangeNo == staticTestId.RangeId.RangeNo &&
                                  rt.AsFound == asFound);

                entity.TestLoadRefId =
                    tls.UpdateTestLoad(entity.TestLoadRefId, dto.TestLoad);
                entity.StdDevNumRefId = nvs.UpdateNumericValue(entity.StdDevNumRefId,
                                                               dto.StandardDeviation);
                entity.RangeNumRefId =
                    nvs.UpdateNumericValue(entity.RangeNumRefId, dto.Range);
            }
            // These fields are assigned in both branches. On update they can move the found test
            // to the DTO's lane, range, conveyor and stage.
            entity.LaneNo = dto.TestId.RangeId.LaneNo;
            entity.RangeNo = dto.TestId.RangeId.RangeNo;
            entity.ConveyorNo = dto.TestId.RangeId.ConveyorNo;
            entity.AsFound = dto.TestId.Stage == CertificateStage.AsFound;

            // A snapshot is taken so that removing indications from the set does not change the
            // collection being looped over. The same snapshot later serves for lookups.
            var indicationsCopy = entity
                .Indications.ToArray();
            for (int index = 0; index < indicationsCopy.Length; index++)
            {
                var indEntity = indicationsCopy[index];
                // A stored indication survives only if its Id equals the converted
                // PointId.TestId.Id of some DTO reading.
                bool containsInDto = dto.Indications.Any(i =>
                                                             indEntity.Id == GuidKeyHelper.ToKey(i.ReadingId.PointId
                                                                            .TestId
                                                                            .Id));
                if (!containsInDto)
                {
                    // The indication's numeric value is deleted before the row itself, so no
                    // stored value is left behind for a removed reading.
                    nvs.DeleteNumericValue(indEntity.IndicationNumRefId);
                    ctx.RepeatabilityIndicationSet.Remove(indEntity);
                }
            }


            foreach (RepeatabilityTestReadingDto readingDto in dto.Indications)
            {
                // This key is the same one the deletion pass compares against, so a reading kept
                // there is found here as an existing indication.
                string key = GuidKeyHelper.ToKey(readingDto.ReadingId.PointId.TestId.Id);
                RepeatabilityIndication indication =
                    indicationsCopy.FirstOrDefault(eInd => eInd.Id == key);
                // New indications are linked to the test through the stored row's Id, not
                // through the navigation collection.
                if (indication == null)
                {
                    // The numeric value is created first so that its returned reference id goes
                    // into the new row. ReadingNo is cast to short, so only values up to 32767
                    // survive unchanged.
                    indication = new RepeatabilityIndication
                                 {
                                     Id = key,
                                     IndicationNumRefId = nvs.CreateNumericValue(readingDto.Indication),
                                     OrderNo = (short)readingDto.ReadingId.ReadingNo
                                 };

                    // For a new test, entity.Id was set in the create branch, so this link is
                    // already filled in when the loop runs.
                    indication.RepeatabilityTestId = entity.Id;
                    ctx.RepeatabilityIndicationSet.Add(indication);
                }
                else
                {
                    // The existing reference id is passed in to update the stored indication
                    // value, and the reading's order number is refreshed from the DTO.
                    nvs.UpdateNumericValue(indication.IndicationNumRefId,
                                           readingDto.Indication);
                    indication.OrderNo = (short)readingDto.ReadingId.ReadingNo;
                }
            }
        }
    }
}

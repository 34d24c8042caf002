/*
 * Reads certificate static-test data from an Entity Framework context and rebuilds domain models
 * from it: the external scale, repeatability tests with their indications, plus identifier lists
 * and existence checks. Every query asks the context resolver for the context again. Model
 * building always runs through a domain event dispatcher whose SuppressEvents flag is set first
 * and cleared in a finally block, so setters called while loading run with events suppressed. A
 * repeatability test is built top-down: the test row gives the range, stage and rounding service,
 * then its test load, then each indication through the shared indication builder.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Repeatability;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters;
using PRIRONOR.Certificates.DDD.Core.Infrastructure.Exceptions;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Services;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Repositories
{
    /// <summary>
    /// Represents a repository of certificate base tests.
    /// </summary>
    public class StaticTestsRepository : IStaticTestsRepository
    {
        /// <summary>
        /// Get is called on every query rather than cached, so each query works against whatever
        /// context the resolver returns at that moment.
        /// </summary>
        private readonly IAWICCContextResolver _ctxResolver;
        private readonly IAnyEventDispatcherFactory _domainEventDispatcherFactory;
        private readonly IExternalScaleFactory _externalScaleFactory;
        private readonly INumericValueServiceFactory _numericValueServiceFactory;
        private readonly IRepeatabilityRoundingServiceFactory _repeatabilityRoundingServiceFactory;
        private readonly IRepeatabilityTestFactory _repeatabilityTestFactory;
        private readonly ITestLoadServiceFactory _testLoadServiceFactory;
        private readonly ITestLoadFactory _testLoadFactory;

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="domainEventDispatcherFactory">Basic factory for domain event dispatcher.</param>
        /// <param name="externalScaleFactory">External scale factory.</param>
        /// <param name="ctxResolver">Context resolver</param>
        /// <param name="numericValueServiceFactory">Numeric value service factory.</param>
        /// <param name="repeatabilityTestFactory">Repeatability test factory.</param>
        /// <param name="testLoadServiceFactory">Test load service factory.</param>
        /// <param name="testLoadFactory">Test load factory.</param>
        /// <param name="repeatabilityRoundingServiceFactory">Repeatability rounding service factory.</param>
        public StaticTestsRepository(
            IAnyEventDispatcherFactory domainEventDispatcherFactory,
            IExternalScaleFactory externalScaleFactory,
            IAWICCContextResolver ctxResolver,
            INumericValueServiceFactory numericValueServiceFactory,
            IRepeatabilityTestFactory repeatabilityTestFactory,
            ITestLoadServiceFactory testLoadServiceFactory,
            ITestLoadFactory testLoadFactory,
            IRepeatabilityRoundingServiceFactory repeatabilityRoundingServiceFactory)
        {
            // Each dependency is required; a null argument throws ArgumentNullException naming
            // that parameter, so later methods use these fields without their own null checks.
            _domainEventDispatcherFactory = domainEventDispatcherFactory ?? throw new ArgumentNullException(nameof(domainEventDispatcherFactory));
            _externalScaleFactory = externalScaleFactory ?? throw new ArgumentNullException(nameof(externalScaleFactory));
            _ctxResolver = ctxResolver ?? throw new ArgumentNullException(nameof(ctxResolver));
            _numericValueServiceFactory = numericValueServiceFactory ?? throw new ArgumentNullException(nameof(numericValueServiceFactory));
            _repeatabilityTestFactory = repeatabilityTestFactory ?? throw new ArgumentNullException(nameof(repeatabilityTestFactory));
            _testLoadServiceFactory = testLoadServiceFactory ?? throw new ArgumentNullException(nameof(testLoadServiceFactory));
            _testLoadFactory = testLoadFactory ?? throw new ArgumentNullException(nameof(testLoadFactory));
            _repeatabilityRoundingServiceFactory = repeatabilityRoundingServiceFactory ?? throw new ArgumentNullException(nameof(repeatabilityRoundingServiceFactory));
        }
        /// <inheritdoc />
        public async Task<ExternalScaleModel> GetExternalScale(CancellationToken cancellationToken)
        {
            // Only the first stored row is used; with no rows the method returns null instead of
            // throwing, unlike the repeatability lookups.
            var x = _ctxResolver.Get().ExternalScaleSet.FirstOrDefault();
            if (x == null)
            {
                return null;
            }

            var dispatcher = _domainEventDispatcherFactory.CreateEventDispatcher();
            // Suppression is switched on before the factory receives the dispatcher, so the
            // assignments and SetReadability below run with events suppressed; the finally block
            // clears it even if SetReadability throws or is cancelled.
            dispatcher.SuppressEvents = true;
            try
            {
                var res = _externalScaleFactory.CreateExternalScale(dispatcher);
                res.Manufacturer = x.Manufacturer;
                res.LastCalibrationDate = x.CalibrationDate;
                res.SerialNumber = x.SerialNo;
                // The row's Resolution becomes the scale's readability, awaited before returning
                // so the model is complete when handed back.
                await res.SetReadability(x.Resolution, cancellationToken).ConfigureAwait(true);

                return res;
            }
            finally
            {
                dispatcher.SuppressEvents = false;
            }
        }
        /// <inheritdoc />
        public Task<StaticTestId> GetExternalScaleRepTestId(CancellationToken cancellationToken)
        {
            // The external scale's test is the row whose lane, conveyor and range numbers equal
            // those of StaticTestId.Empty and which is flagged AsFound; because of that filter the
            // stage built below is always AsFound when a row is found.
            var first = _ctxResolver.Get().RepeatabilityTestSet.FirstOrDefault(t => t.RangeNo == StaticTestId.Empty.RangeId.RangeNo &&
                t.LaneNo == StaticTestId.Empty.RangeId.LaneNo && t.ConveyorNo == StaticTestId.Empty.RangeId.ConveyorNo && t.AsFound == true);
                // If the row's three numbers equal those of RangeId.Empty, RangeId.Empty itself is
                // used; otherwise a new RangeId with the same numbers.
                RangeId testRangeId = first == null || first.LaneNo == RangeId.Empty.LaneNo && first.ConveyorNo == RangeId.Empty.ConveyorNo && first.RangeNo == RangeId.Empty.RangeNo
                ? RangeId.Empty : new RangeId(first.LaneNo, first.ConveyorNo, first.RangeNo);
            // With no matching row StaticTestId.Empty is returned rather than an exception.
            return Task.FromResult(first == null ? StaticTestId.Empty : new StaticTestId(testRangeId, first.AsFound ? CertificateStage.AsFound : CertificateStage.AsLeft));
        }
        /// <inheritdoc />
        public Task<IEnumerable<StaticTestId>> GetEccTestIds(CancellationToken cancellationToken)
        {
            // Always an empty sequence; no ECC rows are read.
            return Task.FromResult(Enumerable.Empty<StaticTestId>());
        }
        /// <inheritdoc />
        public Task<IEnumerable<StaticTestId>> GetRepTestIds(CancellationToken cancellationToken)
        {
            // A row is kept only if all three of lane, conveyor and range differ from those of
            // RangeId.Empty, so a row sharing even one number with it, such as an equal lane but a
            // different range, is left out.
            var first = _ctxResolver.Get().RepeatabilityTestSet.Where(t => t.RangeNo != RangeId.Empty.RangeNo && t.LaneNo != RangeId.Empty.LaneNo && t.ConveyorNo != RangeId.Empty.ConveyorNo);
            // Copying into a list runs the query once, before the task is returned, so callers
            // enumerate a fixed snapshot.
            List<StaticTestId> res = new List<StaticTestId>();
            foreach (var t in first)
            {
                res.Add(new StaticTestId(new RangeId(t.LaneNo, t.ConveyorNo, t.RangeNo), t.AsFound ? CertificateStage.AsFound : CertificateStage.AsLeft));
            }

            return Task.FromResult<IEnumerable<StaticTestId>>(res);
        }
        /// <inheritdoc />
        public Task<IEnumerable<StaticTestId>> GetEoITestIds(CancellationToken cancellationToken)
        {
            // Always an empty sequence; no EoI rows are read.
            return Task.FromResult(Enumerable.Empty<StaticTestId>());
        }
        /// <inheritdoc />
        public async Task<RepeatabilityTestModel> GetRepTest(StaticTestId testId, CancellationToken cancellationToken)
        {
            // The row stores the stage only as an AsFound flag, so any stage other than AsFound
            // matches rows with AsFound false.
            bool asFound = testId.Stage == CertificateStage.AsFound;
            var first = _ctxResolver.Get().RepeatabilityTestSet.FirstOrDefault(x => x.LaneNo == testId.RangeId.LaneNo && x.ConveyorNo == testId.RangeId.ConveyorNo && x.RangeNo == testId.RangeId.RangeNo && x.AsFound == asFound);
            if (first == null)
            {
                // A missing row is an error here; CheckRepTestExists applies the same four-part
                // match and can be called first.
                throw new ElementNoFoundInfrastructureException();
            }

            // New test-load and numeric-value services are created from the resolver on each call
            // and passed down, so the test and all its indications share them.
            return await BuildRepeatabilityTest(first, _testLoadServiceFactory.CreateService(_ctxResolver), _numericValueServiceFactory.CreateService(_ctxResolver), cancellationToken).ConfigureAwait(true);
        }
        /// <inheritdoc />
        public async Task<RepeatabilityTestIndicationModel> GetRepIndication(Guid indicationId, CancellationToken cancellationToken)
        {
            // Rows are keyed by the string form from GuidKeyHelper, so the Guid is converted
            // before querying; CheckRepIndicationExists uses the same conversion.
            string id = GuidKeyHelper.ToKey(indicationId);
            // Include loads the parent test with the indication, because the builder reads the
            // parent's lane, conveyor, range and AsFound flag to form the test id.
            var first = _ctxResolver.Get().RepeatabilityIndicationSet.Include(ind => ind.Test).FirstOrDefault(x => x.Id == id);
            if (first == null)
            {
                throw new ElementNoFoundInfrastructureException();
            }

            var dispatcher = _domainEventDispatcherFactory.CreateEventDispatcher();
            dispatcher.SuppressEvents = true;
            try
            {
                // The build is awaited inside try so suppression stays on until the indication is
                // complete.
                return await BuildRepeatabilityIndication(first, dispatcher, _numericValueServiceFactory.CreateService(_ctxResolver), cancellationToken).ConfigureAwait(true);
            }
            finally
            {
                dispatcher.SuppressEvents = false;
            }
        }
        /// <summary>
        /// Creates its own dispatcher and hands the same one to the test and every indication, so
        /// the suppression set here covers the whole graph until the finally block.
        /// </summary>
        private async Task<RepeatabilityTestModel> BuildRepeatabilityTest(RepeatabilityTest dto, ITestLoadService tl,
            INumericValueService nv, CancellationToken cancellationToken)
        {
            var dispatcher = _domainEventDispatcherFactory.CreateEventDispatcher();
            dispatcher.SuppressEvents = true;

            try
            {
                var rangeId = dto == null || dto.LaneNo == RangeId.Empty.LaneNo && dto.ConveyorNo == RangeId.Empty.ConveyorNo && dto.RangeNo == RangeId.Empty.RangeNo
                    ? RangeId.Empty : new RangeId(dto.LaneNo, dto.ConveyorNo, dto.RangeNo);
                // The rounding service key depends on the range: lane, conveyor and range all
                // equal to those of RangeId.Empty give ROUNDING-EXTERNALSCALE; any other
                // combination gives ROUNDING-STATICTEST.
                RepeatabilityTestModel test = _repeatabilityTestFactory.CreateRepeatabilityTest(GuidKeyHelper.FromKey(dto.Id), new StaticTestId(rangeId,
                dto.AsFound ? CertificateStage.AsFound : CertificateStage.AsLeft), dispatcher, _repeatabilityRoundingServiceFactory.CreateService(rangeId == RangeId.Empty
                ? "ROUNDING-EXTERNALSCALE" : "ROUNDING-STATICTEST"));
                // The row holds only a reference; the test load and its used weights come from the
                // test-load service.
                var tl1 = tl.GetTestLoad(dto.TestLoadRefId);
                // The factory turns the stored load and weights into a domain test load, and its
                // Value is set on the test before any indication is added.
                await test.SetTestLoad((await _testLoadFactory.CreateTestLoadFromWeightSets(tl1.TestLoad, tl1.UsedWeights, null, true, cancellationToken).ConfigureAwait(true)).Value, cancellationToken).ConfigureAwait(true);
                // A null Indications collection is treated as no indications.
                if (dto.Indications != null)
                {
                    foreach(var ind in dto.Indications)
                    {
                        // Indications are added one at a time in collection order; the test's own
                        // TestId is passed, so the parent navigation of each indication row is not
                        // needed.
                        await test.AddIndication(await BuildRepeatabilityIndication(ind, test.TestId, dispatcher, nv, cancellationToken));
                    }
                }

                return test;
            }
            finally
            {
                dispatcher.SuppressEvents = false;
            }
        }
        /// <summary>
        /// Used for a single indication loaded on its own; it rebuilds the test id from dto.Test,
        /// so the parent must be loaded, as the Include in GetRepIndication does.
        /// </summary>
        private async Task<RepeatabilityTestIndicationModel> BuildRepeatabilityIndication(RepeatabilityIndication dto, IAnyEventDispatcher dispatcher, INumericValueService nv, CancellationToken cancellationToken)
        {

            StaticTestId ID = new StaticTestId(new RangeId(dto.Test.LaneNo, dto.Test.ConveyorNo, dto.Test.RangeNo), dto.Test.AsFound ? CertificateStage.AsFound : CertificateStage.AsLeft);
            var indication = _repeatabilityTestFactory.CreateRepeatabilityIndication(GuidKeyHelper.FromKey(dto.Id), dispatcher, _repeatabilityRoundingServiceFactory.CreateService(ID == RangeId.Empty
                ? "ROUNDING-EXTERNALSCALE" : "ROUNDING-STATICTEST"));
            // GetMany is asked for one reference id and its result is indexed by that same id; the
            // OriginalValue is passed to SetIndication together with the test id.
            var nval = nv.GetMany(new[] { dto.IndicationNumRefId});
            await indication.SetIndication(nval[dto.IndicationNumRefId].OriginalValue, ID, cancellationToken).ConfigureAwait(true);
            indication.OrderNo = (Int32)dto.OrderNo;
            return indication;
        }
        /// <summary>
        /// Same steps as the overload above, but the test id comes from the caller, which lets
        /// BuildRepeatabilityTest pass the id of the test it has just built.
        /// </summary>
        private async Task<RepeatabilityTestIndicationModel> BuildRepeatabilityIndication( RepeatabilityIndication dto, StaticTestId testId,
            IAnyEventDispatcher dispatcher, INumericValueService nv, CancellationToken cancellationToken)
        {

            // The rounding key is chosen by comparing the given test id with RangeId.Empty, as in
            // the other overload.
            var indication = _repeatabilityTestFactory.CreateRepeatabilityIndication(GuidKeyHelper.FromKey(dto.Id), dispatcher, _repeatabilityRoundingServiceFactory.CreateService(testId == RangeId.Empty
                ? "ROUNDING-EXTERNALSCALE" : "ROUNDING-STATICTEST"));
            var nval = nv.GetMany(new[] { dto.IndicationNumRefId });
            await indication.SetIndication(nval[dto.IndicationNumRefId].OriginalValue, testId, cancellationToken).ConfigureAwait(true);
            indication.OrderNo = (Int32)dto.OrderNo;
            return indication;
        }

        /// <inheritdoc />
        public Task<bool> CheckRepIndicationExists(Guid indicationId, CancellationToken cancellationToken)
        {
            var ctx = _ctxResolver.Get();
            string id = GuidKeyHelper.ToKey(indicationId);
            // Only checks for a row with the converted key; nothing is built and no events are
            // involved.
            return Task.FromResult(ctx.RepeatabilityIndicationSet.Any(ind => ind.Id == id));
        }

        /// <inheritdoc />
        public Task<bool> CheckRepTestExists(StaticTestId testId, CancellationToken cancellationToken)
        {
            var ctx = _ctxResolver.Get();
            bool asFound = testId.Stage == CertificateStage.AsFound;
            // Matches on the same lane, conveyor, range and AsFound flag as GetRepTest, so true
            // here means GetRepTest finds a row in the same context state.
            return Task.FromResult(ctx.RepeatabilityTestSet.Any(x => x.LaneNo == testId.RangeId.LaneNo && x.ConveyorNo == testId.RangeId.ConveyorNo
                && x.RangeNo == testId.RangeId.RangeNo && x.AsFound == asFound));
        }
    }
}

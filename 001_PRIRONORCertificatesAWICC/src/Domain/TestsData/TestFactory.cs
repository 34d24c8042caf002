/*
 * Builds the Tests aggregate from the device layout and restores stored progress from the
 * repositories. CreateInitialTests builds the static hierarchy (lanes, conveyors, ranges) and the
 * dynamic hierarchy (lanes, conveyors with no article tests) for both stages. CreateTests loads
 * the device, builds the tests, and then replays saved results. It replays static eccentricity,
 * repeatability, error of indication and the external scale first, then articles and dynamic
 * results. Replay calls the same finish methods as live use, so status events are dispatched while
 * loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core;
using JetBrains.Annotations;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Static;
using PRIRONOR.Certificates.AWICC.Domain.DeviceData;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Repeatability;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData
{
	public class TestFactory : ITestFactory
	{
		private readonly IAwiccDeviceRepository			 _awiccDeviceRepository;
		private readonly IStaticTestsRepository			 _staticTestsRepository;
		private readonly IDynamicTestsRepository			 _dynamicTestsRepository;
		private readonly IArticlesRepository				 _articlesRepository;
		private readonly IModelValidator					 _modelValidator;
		private readonly ITypeMapper<RepeatabilityTestModel, RepeatabilityTestDto> _repTypeMapper;
		private readonly ITypeMapper<ExternalScaleModel, ExternalScaleDto>				   _scaleTypeMapper;

		public TestFactory([NotNull] IAwiccDeviceRepository awiccDeviceRepository,
						   [NotNull] IStaticTestsRepository staticTestsRepository,
						   [NotNull] IDynamicTestsRepository dynamicTestsRepository,
						   [NotNull] IArticlesRepository articlesRepository,
						   [NotNull] IModelValidator modelValidator,
						   [NotNull] ITypeMapper<RepeatabilityTestModel, RepeatabilityTestDto> repTypeMapper,
						   [NotNull] ITypeMapper<ExternalScaleModel, ExternalScaleDto> scaleTypeMapper)
		{
			_awiccDeviceRepository	= awiccDeviceRepository ?? throw new ArgumentNullException(nameof(awiccDeviceRepository));
			_staticTestsRepository	= staticTestsRepository ?? throw new ArgumentNullException(nameof(staticTestsRepository));
			_dynamicTestsRepository	= dynamicTestsRepository ?? throw new ArgumentNullException(nameof(dynamicTestsRepository));
			_articlesRepository		= articlesRepository ?? throw new ArgumentNullException(nameof(articlesRepository));
			_modelValidator			= modelValidator ?? throw new ArgumentNullException(nameof(modelValidator));
			_repTypeMapper		= repTypeMapper ?? throw new ArgumentNullException(nameof(repTypeMapper));
			_scaleTypeMapper		= scaleTypeMapper ?? throw new ArgumentNullException(nameof(scaleTypeMapper));
		}

		public Tests CreateInitialTests([NotNull] IAnyEventDispatcher domainEventDispatcher,
										[NotNull] AwDevice device,
										bool useExternalScale)
		{
			if (domainEventDispatcher == null)
				throw new ArgumentNullException(nameof(domainEventDispatcher));
			if (device == null)
				throw new ArgumentNullException(nameof(device));

			// Each stage calls CreateLaneStaticTests separately, so as-found and as-left get
			// distinct objects. The lazy sequences are materialized by the constructors that
			// receive them.
			StaticTests staticTests = new StaticTests(_modelValidator,
													  domainEventDispatcher,
													  useExternalScale,
													  CreateLaneStaticTests(domainEventDispatcher,
																							device.Lanes,
																							CertificateStage.AsFound
																						   ),
													  CreateLaneStaticTests(domainEventDispatcher,
																							device.Lanes,
																							CertificateStage.AsLeft
																						   ),
													  _scaleTypeMapper
													 );

			DynamicTests dynamicTests = new DynamicTests(
					domainEventDispatcher,
					CreateLaneDynamicTests
					(
							domainEventDispatcher,
							device.Lanes,
							CertificateStage.AsFound
					),
					CreateLaneDynamicTests
					(
							domainEventDispatcher,
							device.Lanes,
							CertificateStage.AsLeft
					)
			);

			return new Tests(staticTests, dynamicTests);
		}

		/// <summary>
		/// The dispatcher is not checked here; CreateInitialTests throws ArgumentNullException if
		/// it is null.
		/// </summary>
		public async Task<Tests> CreateTests(IAnyEventDispatcher domainEventDispatcher, bool useExternalScale, CancellationToken cancellationToken)
		{
			AwDevice device  = await _awiccDeviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);
			Tests tests = CreateInitialTests(domainEventDispatcher, device, useExternalScale);

			await InitStaticTests(tests, cancellationToken).ConfigureAwait(true);
			await InitDynamicTests(tests, cancellationToken).ConfigureAwait(true);


			return tests;
		}

		private async Task InitDynamicTests(Tests tests, CancellationToken cancellationToken)
		{
			// Articles are registered before any dynamic test id is looked up, so the lookups
			// below can find their article tests.
			IEnumerable<TestArticle> testArticles = await _articlesRepository.GetAllTestArticles(cancellationToken).ConfigureAwait(true);

			foreach (TestArticle testArticle in testArticles)
			{
				// ArticleCreated runs before ArticleCalibrated for the same id, and calibration is
				// applied only when the stored article says so.
				tests.DynamicTests.ArticleCreated(testArticle.Id);
				if (testArticle.Calibrated)
					tests.DynamicTests.ArticleCalibrated(testArticle.Id);
			}

			IEnumerable<(DynamicTestId, bool)> eccTests = await _dynamicTestsRepository.GetEccTestsIdAndStatus(cancellationToken).ConfigureAwait(true);
			// The flag in each tuple selects the outcome: true replays a skipped dynamic
			// eccentricity test, false a finished one.
			foreach ((DynamicTestId testId, bool skipped) in eccTests)
			{
				ArticleDynamicTests articleTests = tests.FindDynamicArticleTests(testId);
				if (skipped)
					articleTests.DynamicEccentricitySkipped();
				else
					articleTests.DynamicEccentricityFinished();
			}

			IEnumerable<DynamicTestId> repTests = await _dynamicTestsRepository.GetRepTestsIds(cancellationToken).ConfigureAwait(true);
			foreach (DynamicTestId testId in repTests)
			{
				ArticleDynamicTests articleTests = tests.FindDynamicArticleTests(testId);
				articleTests.DynamicRepeatabilityFinished();
			}
		}

		/// <summary>
		/// Static results are replayed in a fixed order: eccentricity, repeatability, error of
		/// indication, then the external scale.
		/// </summary>
		private async Task InitStaticTests(Tests tests, CancellationToken cancellationToken)
		{
			IEnumerable<StaticTestId> eccTests = await _staticTestsRepository.GetEccTestIds(cancellationToken).ConfigureAwait(true);

			foreach (StaticTestId testId in eccTests)
			{
				RangeStaticTests rangeTests = tests.FindStaticRangeTests(testId);
				rangeTests.EccentricityFinished();
			}

			IEnumerable<StaticTestId> repTests = await _staticTestsRepository.GetRepTestIds(cancellationToken).ConfigureAwait(true);
			foreach (StaticTestId testId in repTests)
			{
				RangeStaticTests rangeTests = tests.FindStaticRangeTests(testId);
				// RepeatabilityFinished also marks error of indication and eccentricity on the
				// range, so a range with a stored repeatability id ends Done whatever the other
				// lists contain.
				rangeTests.RepeatabilityFinished();
			}

			IEnumerable<StaticTestId> eoiTests = await _staticTestsRepository.GetEoITestIds(cancellationToken).ConfigureAwait(true);
			foreach (StaticTestId testId in eoiTests)
			{
				RangeStaticTests rangeTests = tests.FindStaticRangeTests(testId);
				rangeTests.ErrorOfIndicationFinished();
			}

			// A non-empty id means an external scale repeatability result was stored. Because this
			// runs last, with external scale use enabled it turns every replayed range result into
			// Skipped.
			StaticTestId externalScaleTestId = await _staticTestsRepository.GetExternalScaleRepTestId(cancellationToken).ConfigureAwait(true);
			if (externalScaleTestId != StaticTestId.Empty)
				tests.StaticTests.ExternalScaleRepeatabilityFinished();
		}

		/// <summary>
		/// Dynamic conveyors start with no article tests; this helper and its sibling use no
		/// instance fields, so they are static.
		/// </summary>
		private static IEnumerable<LaneDynamicTests> CreateLaneDynamicTests(IAnyEventDispatcher domainEventDispatcher,
															  IEnumerable<AwDeviceLane> lanes,
															  CertificateStage stage)
		{
			return lanes.Select(lane => new LaneDynamicTests(domainEventDispatcher,
														  lane.LaneNo,
														  stage,
														  CreateConveyorDynamicTests(domainEventDispatcher,
																							 lane.Conveyors,
																							 stage)
														 )
							   );
		}

		private static IEnumerable<ConveyorDynamicTests> CreateConveyorDynamicTests(IAnyEventDispatcher domainEventDispatcher,
																  IEnumerable<AwConveyor> conveyors,
																  CertificateStage stage)
		{
			return conveyors.Select(conveyor => new ConveyorDynamicTests(domainEventDispatcher,
																   conveyor.ConveyorId,
																   stage,
																   Enumerable.Empty<ArticleDynamicTests>()
																  )
								   );
		}

		private IEnumerable<LaneStaticTests> CreateLaneStaticTests(
				IAnyEventDispatcher domainEventDispatcher,
				IEnumerable<AwDeviceLane> lanes,
				CertificateStage stage)
		{
			return lanes.Select(lane => new LaneStaticTests(domainEventDispatcher,
														  lane.LaneNo,
														  stage,
														  CreateConveyorStaticTests(domainEventDispatcher,
																							 lane.Conveyors,
																							 stage)
														 )
							   );
		}

		private IEnumerable<ConveyorStaticTests> CreateConveyorStaticTests(
				IAnyEventDispatcher domainEventDispatcher,
				IEnumerable<AwConveyor> conveyors,
				CertificateStage stage)
		{
			// Each conveyor receives the range tests of its own ranges, built for the same stage.
			return conveyors.Select(conveyor => new ConveyorStaticTests(domainEventDispatcher,
																	  conveyor.ConveyorId,
																	  stage,
																	  CreateRangeStaticTests(domainEventDispatcher, conveyor.Ranges, stage)
																	 )
								   );
		}

		/// <summary>
		/// Every range test shares the factory's validator and repeatability mapper, but the
		/// dispatcher comes from the caller of CreateInitialTests.
		/// </summary>
		private IEnumerable<RangeStaticTests> CreateRangeStaticTests(
				IAnyEventDispatcher domainEventDispatcher,
				IEnumerable<ConveyorRange> ranges,
				CertificateStage stage)
		{
			return ranges.Select(range =>
					new RangeStaticTests(domainEventDispatcher, 
										 _modelValidator, 
										 _repTypeMapper, 
										 range.RangeId, 
										 stage));
		}
	}
}

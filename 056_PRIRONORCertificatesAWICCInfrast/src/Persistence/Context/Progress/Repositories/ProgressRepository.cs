/*
 * Answers progress questions about certification tests by querying nine injected repositories and
 * combining their results, without saving anything back. The article list comes from the dynamic
 * test load read model, and each item's calibration flag is filled in by a per-article lookup.
 * Static checks look at eccentricity, SEOI and repeatability tests. The three detailed dynamic
 * status methods walk the test plan matrix lane by lane and conveyor by conveyor, then reduce the
 * per-position outcomes with one shared status rule. Failed Result values are read as "no test" or
 * "not completed", so callers get false or an incomplete status instead of an error.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Progress.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Progress.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Progress.ValueObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Domain.Common.ValueObjects;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.Progress.Repositories
{
	/// <summary>
	/// Implements the progress read-model contract purely by delegation, so it holds no state
	/// beyond the injected repositories.
	/// </summary>
	internal sealed class ProgressRepository : IProgressRepositoryReadModel
	{
		private readonly IDynamicTestLoadReadModelRepository _dynamicTestLoadRepository;
		private readonly IMethodSelectionReadModelRepository _methodSelectionRepository;
		private readonly ITestLoadCalibrationRepository _testLoadCalibrationRepository;
		private readonly IDynamicReproducibilityTestRepository _dynamicReproducibilityRepository;
		private readonly IDynamicRepeatabilityTestRepository _dynamicRepeatabilityRepository;
		private readonly IDynamicEccentricityTestRepository _dynamicEccentricityTestRepository;
		private readonly IStaticEccentricityRepository _sEccRepository;
		private readonly ISEOITestRepository _seOIRepository;
		private readonly IStaticRepeatabilityRepository _sRepRepository;

		/// <summary>
		/// Every dependency is mandatory; a null argument throws ArgumentNullException at once, so
		/// the methods below never null-check the fields.
		/// </summary>
		public ProgressRepository(IDynamicTestLoadReadModelRepository dynamicTestLoadRepository, ISEOITestRepository seoiRepository, IStaticEccentricityRepository sEccRepository, IStaticRepeatabilityRepository sRepRepository, ITestLoadCalibrationRepository testLoadCalibrationRepository, IMethodSelectionReadModelRepository methodSelectionRepository, IDynamicRepeatabilityTestRepository dynamicRepeatabilityRepository, IDynamicReproducibilityTestRepository dynamicReproducibilityTestDataModelRepository, IDynamicEccentricityTestRepository dynamicEccentricityTestRepository)
		{
			this._dynamicTestLoadRepository = dynamicTestLoadRepository ?? throw new ArgumentNullException(nameof(dynamicTestLoadRepository));
			this._seOIRepository = seoiRepository ?? throw new ArgumentNullException(nameof(seoiRepository));
			this._sRepRepository = sRepRepository ?? throw new ArgumentNullException(nameof(sRepRepository));
			this._sEccRepository = sEccRepository ?? throw new ArgumentNullException(nameof(sEccRepository));
			this._testLoadCalibrationRepository = testLoadCalibrationRepository ?? throw new ArgumentNullException(nameof(testLoadCalibrationRepository));
			this._methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
			this._dynamicReproducibilityRepository = dynamicReproducibilityTestDataModelRepository ?? throw new ArgumentNullException(nameof(dynamicReproducibilityTestDataModelRepository));
			this._dynamicRepeatabilityRepository = dynamicRepeatabilityRepository ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityRepository));
			this._dynamicEccentricityTestRepository = dynamicEccentricityTestRepository ?? throw new ArgumentNullException(nameof(dynamicEccentricityTestRepository));
		}

		public async Task<IEnumerable<ArticleProgressReadModel>> GetArticles(CancellationToken cancellationToken)
		{
			// The returned read models are updated in place below, and the same sequence is
			// returned, so callers see the calibration flags.
			var articles = await this._dynamicTestLoadRepository.GetArticlesProgressReadModelAsync(cancellationToken).ConfigureAwait(false);
			foreach (var art in articles)
			{
				// Calibration is looked up one article at a time, one awaited call each, so N
				// articles cost N extra queries; the article's TestLoadId is the key passed as the
				// article id.
				art.IsCalibrated = await this.IsPackageCalibrated(art.TestLoadId, cancellationToken).ConfigureAwait(false);
			}
			return articles;
		}

		/// <summary>
		/// True when any of the three static tests exists for the lane, conveyor and stage; if
		/// StaticTestId.Create fails, the Tap body never runs, all flags stay false and the result
		/// is false.
		/// </summary>
		public async Task<bool> IsStaticCalibrated(int laneNumber, int conveyorNumber, string stage, CancellationToken cancellationToken)
		{
			var sEccExists = false;
			var sEOIExists = false;
			var sRepExists = false;
			await StaticTestId
				.Create(stage, laneNumber, conveyorNumber)
				.Tap(async (testId) => {
					/// check static eccentricity test exists for staic test id and set sEccExists to true...
					var staticEccentricity = await this._sEccRepository.GetAsync(testId, cancellationToken).ConfigureAwait(false);
					// A failed lookup and a null value both count as "not present".
					if (staticEccentricity.IsSuccess && staticEccentricity.Value != null)
					{
						sEccExists = true;
					}
					/// check SEOI test exists for staic test id and set sEOIExists to true...
					var staticEOI = await this._seOIRepository.GetAsync(testId, cancellationToken).ConfigureAwait(false);
					if (staticEOI.IsSuccess && staticEOI.Value != null)	
					{
						sEOIExists = true;
					}
					/// check static repeatability test exists for staic test id and set sRepExists to true...
					Func<StaticRepeatabilityTest, bool> seRepeatabilitySpecification =
						x =>
							x.Id.Stage == testId.Stage &&
							x.Id.ConveyorNumber == testId.ConveyorNumber &&
							x.Id.LaneNumber == testId.LaneNumber;
					// Repeatability is checked through an existence predicate on stage, conveyor
					// and lane rather than a fetch by id, so any matching record is enough.
					var staticRepeatability = await this._sRepRepository.AnyExistsAsync(cancellationToken, seRepeatabilitySpecification).ConfigureAwait(false);
					if (staticRepeatability.IsSuccess && staticRepeatability.Value)
					{
						sRepExists = true;
					}
				})
				.ConfigureAwait(false);

			// All three flags are already computed here, so the non-short-circuit | only combines
			// them; one true flag makes the position calibrated.
			return sEccExists | sEOIExists | sRepExists;
		}

		/// <summary>
		/// Reduces per-position completion flags to one status: empty gives NA, all true gives
		/// Completed, all false gives NotStarted, and a mix gives InProgress; for example [true,
		/// false, true] is InProgress and [false, false] is NotStarted.
		/// </summary>
		private static ArticleTestStatus GetTestStatus(List<bool> testExistanceList)
		{
			if (testExistanceList.Any() == false)
			{
				return ArticleTestStatus.NA;
			}

			if (testExistanceList.All( d => d))
			{
				return ArticleTestStatus.Completed;
			}

			if (testExistanceList.All(d => !d))
			{
				return ArticleTestStatus.NotStarted;
			}

			return ArticleTestStatus.InProgress;
		}

		/// <summary>
		/// Only positions the test plan enables for dynamic repeatability and the article lists
		/// among its conveyors are evaluated. For example, lane 1 with conveyors 1 and 2 enabled
		/// and an article on conveyor 2 evaluates only (1, 2).
		/// </summary>
		public async Task<DetailedArticleTestStatus> GetDynamicRepeatabilityTestStatus(string articleId, string stage, CancellationToken cancellationToken)
		{
			var testPlanMatrix = await this._methodSelectionRepository.GetTestPlanMatrixReadModelAsync(cancellationToken).ConfigureAwait(false);
		
			var article = await this._dynamicTestLoadRepository.GetArticleReadModelAsync(articleId, cancellationToken).ConfigureAwait(false);
		
			var testExistanceList = new List<bool>();
			var incompletePositions = new List<(int, int)>();

			// All repeatability tests are loaded once and matched in memory for every position,
			// rather than queried per position.
			var dRepsResult = await this._dynamicRepeatabilityRepository.GetAllAsync(cancellationToken).ConfigureAwait(false);

			foreach (var lane in testPlanMatrix.LaneConfigurationList)
			{
				foreach (var conveyor in lane.ConveyorConfigurationList.Where(conv => conv.ConfigureDynamicRepeatability && article.Conveyors.Contains(conv.ConveyorNumber)))
				{
					// Stays false when the load failed, returned null, or the test id could not be
					// created, because CheckIf and Tap then skip their bodies; such positions are
					// reported incomplete.
					var isCompleted = false;
					dRepsResult.CheckIf(
						dReps => dReps != null,
						dReps => CertificateTestId.Create(stage, articleId, lane.LaneNumber, conveyor.ConveyorNumber)
										.Tap(testId => {
											// A test only counts when its id equals this stage,
											// article, lane and conveyor and it is marked
											// completed; an existing but unfinished test is still
											// incomplete.
											isCompleted = dReps.Any(d => d.Id.Equals(testId) && d.Completed);
										})
					);
					testExistanceList.Add(isCompleted);
					if (!isCompleted)
					{
						incompletePositions.Add((lane.LaneNumber, conveyor.ConveyorNumber));
					}
				}
			}

			// The status and the list of (lane, conveyor) pairs still to do are returned together,
			// so callers can show which positions are missing.
			return DetailedArticleTestStatus.Create(GetTestStatus(testExistanceList), incompletePositions);
		}

		/// <summary>
		/// Same position walk and completion rule as the repeatability status, but filtered by the
		/// plan's reproducibility flag and matched against reproducibility tests.
		/// </summary>
		public async Task<DetailedArticleTestStatus> GetDynamicReproducibilityTestStatus(string articleId, string stage, CancellationToken cancellationToken)
		{
			var testPlanMatrix = await this._methodSelectionRepository.GetTestPlanMatrixReadModelAsync(cancellationToken).ConfigureAwait(false);

			var article = await this._dynamicTestLoadRepository.GetArticleReadModelAsync(articleId, cancellationToken).ConfigureAwait(false);

			var testExistanceList = new List<bool>();
			var incompletePositions = new List<(int, int)>();

			// Loaded once before the loops; a failure here marks every selected position
			// incomplete instead of throwing.
			var dRprsResult = await this._dynamicReproducibilityRepository.GetAllAsync(cancellationToken).ConfigureAwait(false);

			foreach (var lane in testPlanMatrix.LaneConfigurationList)
			{
				foreach (var conveyor in lane.ConveyorConfigurationList.Where(conv => conv.ConfigureDynamicReproducibility && article.Conveyors.Contains(conv.ConveyorNumber)))
				{
					var isCompleted = false;
					dRprsResult.CheckIf(
						dRprs => dRprs != null,
						dRprs => CertificateTestId.Create(stage, articleId, lane.LaneNumber, conveyor.ConveyorNumber)
										.Tap(testId =>
										{
											isCompleted = dRprs.Any(d => d.Id.Equals(testId) && d.Completed);
										})
					);
					testExistanceList.Add(isCompleted);
					if (!isCompleted)
					{
						incompletePositions.Add((lane.LaneNumber, conveyor.ConveyorNumber));
					}
				}
			}


			// With no selected positions, the list is empty and the status is NA.
			return DetailedArticleTestStatus.Create(GetTestStatus(testExistanceList), incompletePositions);
		}

		/// <summary>
		/// Same walk as the other dynamic status methods, filtered by the eccentricity flag, except
		/// that articles not requiring eccentricity calibration short-circuit.
		/// </summary>
		public async Task<DetailedArticleTestStatus> GetDynamicEccentricityTestStatus(string articleId, string stage, CancellationToken cancellationToken)
		{
			var testPlanMatrix = await this._methodSelectionRepository.GetTestPlanMatrixReadModelAsync(cancellationToken).ConfigureAwait(false);

			var article = await this._dynamicTestLoadRepository.GetArticleReadModelAsync(articleId, cancellationToken).ConfigureAwait(false);

			// This check comes before the test load, so such articles return NA with no incomplete
			// positions and no eccentricity query.
			if(article.RequiresEccentricityCalibration == false)
			{
				return DetailedArticleTestStatus.Create(ArticleTestStatus.NA);
			}

			var testExistanceList = new List<bool>();
			var incompletePositions = new List<(int, int)>();

			var dEccsResult = await this._dynamicEccentricityTestRepository.GetAllAsync(cancellationToken).ConfigureAwait(false);

			foreach (var lane in testPlanMatrix.LaneConfigurationList)
			{
				foreach (var conveyor in lane.ConveyorConfigurationList.Where(conv => conv.ConfigureDynamicEccentricity && article.Conveyors.Contains(conv.ConveyorNumber)))
				{
					var isCompleted = false;
					dEccsResult.CheckIf(
						dEccs => dEccs != null,
						dEccs => CertificateTestId.Create(stage, articleId, lane.LaneNumber, conveyor.ConveyorNumber)
									 .Tap(testId =>
									 {
										 isCompleted = dEccs.Any(d => d.Id.Equals(testId) && d.Completed);
									 })
					);
					testExistanceList.Add(isCompleted);
					if (!isCompleted)
					{
						incompletePositions.Add((lane.LaneNumber, conveyor.ConveyorNumber));
					}
				}
			}
			// An article whose conveyors match no eccentricity-enabled conveyor also ends as NA,
			// through the empty list.
			return DetailedArticleTestStatus.Create(GetTestStatus(testExistanceList), incompletePositions);
		}

		/// <summary>
		/// Finally turns the Result&lt;bool&gt; into a plain bool, so a failed existence check
		/// reads as "not calibrated".
		/// </summary>
		public async Task<bool> IsPackageCalibrated(string articleId, CancellationToken cancellationToken)
		{
			return await this._testLoadCalibrationRepository
				.ExistsAsync(articleId, cancellationToken)
				.Finally(result => result.IsSuccess && result.Value)
				.ConfigureAwait(false);
		}

		/// <summary>
		/// True as soon as any test load calibration exists, with failures read as false.
		/// </summary>
		public async Task<bool> IsAnyPackageCalibrated(CancellationToken cancellationToken)
		{
			return await this._testLoadCalibrationRepository
				.AnyExistsAsync(cancellationToken)
				.Finally(result => result.IsSuccess && result.Value)
				.ConfigureAwait(false);
		}

		/// <summary>
		/// Checks eccentricity, then repeatability, then SEOI for the stage, and stops at the first
		/// true, so later repositories are queried only while nothing has been found.
		/// </summary>
		public async Task<bool> IsAnyStaticTestPerformed(CertificateStage stage, CancellationToken cancellationToken)
		{
			var result = (await this._sEccRepository.AnyExistsAsync( cancellationToken,
							   x => x.Id.Stage == stage).ConfigureAwait(false))
							.Finally(res =>
								   res.IsSuccess && res.Value);
			// Each later query runs only while result is still false; a failed query counts as
			// false and moves on to the next repository.
			if (result == false)
			{
				result = (await this._sRepRepository.AnyExistsAsync( cancellationToken,
									   x => x.Id.Stage == stage).ConfigureAwait(false))
									.Finally(res =>
										   res.IsSuccess && res.Value);
			}
			if (result == false)
			{
				result = (await this._seOIRepository.AnyExistsAsync( cancellationToken,
									   x => x.Id.Stage == stage).ConfigureAwait(false))
									.Finally(res =>
										   res.IsSuccess && res.Value);
			}
			return result;
		}

		/// <summary>
		/// Unfiltered variant of the stage check above, using the same order and early exit across
		/// all stages.
		/// </summary>
		public async Task<bool> IsAnyStaticTestPerformed(CancellationToken cancellationToken)
		{
			var result = (await this._sEccRepository.AnyExistsAsync(cancellationToken).ConfigureAwait(false))
								 .Finally(res =>
									 res.IsSuccess && res.Value);
			if (result == false)
			{
				result = (await this._sRepRepository.AnyExistsAsync(cancellationToken).ConfigureAwait(false))
								 .Finally(res =>
									 res.IsSuccess && res.Value);
			}
			if (result == false)
			{
				result = (await this._seOIRepository.AnyExistsAsync(cancellationToken).ConfigureAwait(false))
								 .Finally(res =>
									 res.IsSuccess && res.Value);
			}
			return result;
		}

		/// <summary>
		/// Tries reproducibility, then repeatability, then eccentricity, returning true at the
		/// first success with a true value; each selector goes to its own repository unchanged, and
		/// a failed query simply falls through to the next.
		/// </summary>
		public async Task<bool> IsAnyDynamicTestPerformed(CancellationToken cancellationToken,
				   Func<DynamicReproducibilityTest, bool> dRprSelector = null,
				   Func<DynamicRepeatabilityTest, bool> dRepSelector = null,
				   Func<DynamicEccentricityTest, bool> dEccSelector = null)
		{
			var r = await this._dynamicReproducibilityRepository.AnyExistsAsync(cancellationToken, dRprSelector).ConfigureAwait(false);
			if (r.IsSuccess && r.Value)
			{
				return true;
			}
			var x = await this._dynamicRepeatabilityRepository.AnyExistsAsync(cancellationToken, dRepSelector).ConfigureAwait(false);
			if (x.IsSuccess && x.Value)
			{
				return true;
			}

			var result = await this._dynamicEccentricityTestRepository.AnyExistsAsync(cancellationToken, dEccSelector).ConfigureAwait(false);
			if (result.IsSuccess && result.Value)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Applies the same stage filter to all three dynamic test kinds.
		/// </summary>
		public Task<bool> IsAnyDynamicTestPerformed(CertificateStage stage, CancellationToken cancellationToken)
			=> this.IsAnyDynamicTestPerformed(cancellationToken,
					   t => t.Id.Stage == stage,
					   t => t.Id.Stage == stage,
					   t => t.Id.Stage == stage);

		/// <summary>
		/// Static tests are checked first, and the dynamic queries run only when no static test was
		/// found for the stage.
		/// </summary>
		public async Task<bool> IsAnyTestPerformed(CertificateStage stage, CancellationToken cancellationToken)
		{
			var result = await this.IsAnyStaticTestPerformed(stage, cancellationToken).ConfigureAwait(false);
			if (result == false)
			{
				result = await this.IsAnyDynamicTestPerformed(stage, cancellationToken).ConfigureAwait(false);
			}
			return result;
		}
	}
}

/*
 * Builds linearity test setups from the ACC import for either the as-found or the as-left stage.
 * MapTests first loads the device model to derive a minimum test load of 5% of the maximum
 * capacity. It then validates each test, selects the points that carry a value for the stage and
 * hands them to FilterAndMapPoints. That method drops points that are too light or whose weights
 * cannot be mapped. Only tests left with two to ten points are returned.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.EP.Services.AccImport.Impl.DataXml;
using PRIRONOR.Certificates.EP.Services.AccImport.Impl.Validation;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using Numeric = PRIRONOR.Certificates.Shared.Types.Numeric;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Impl.Mapping
{
	internal class LinearityTestsSetupMapper : IAccTestsMapper<LinearityTestSetupDto>
	{
		private readonly IAccTestImportValidator<LinearityLinTest> _linearityValidator;
		private readonly IWeighingDeviceRepository _weighingDeviceRepository;

		public LinearityTestsSetupMapper(
			IAccTestImportValidator<LinearityLinTest> linearityValidator,
			IWeighingDeviceRepository weighingDeviceRepository)
		{
			_linearityValidator = linearityValidator ?? throw new ArgumentNullException(nameof(linearityValidator));
			_weighingDeviceRepository = weighingDeviceRepository ?? throw new ArgumentNullException(nameof(weighingDeviceRepository));
		}

		public async Task<IEnumerable<LinearityTestSetupDto>> MapTests(
			AccTests accTests,
			CertificateStage stage,
			IWeightSetsProvider weightSetsProvider,
			CancellationToken cancellationToken)
		{
			if (accTests == null) throw new ArgumentNullException(nameof(accTests));
			var device = await _weighingDeviceRepository.GetDeviceModel(cancellationToken).ConfigureAwait(true);
			// Points with a test load below this are discarded. For example, a maximum capacity of
			// 200 gives a threshold of 10, so a 9.5 point is dropped while a 10 point is kept.
			var minPointValue = device.GetDeviceMaxCapacity().OriginalValue * 0.05m;

			var result = new List<LinearityTestSetupDto>();
			foreach (var item in accTests.Linearity.LinTest)
			{
				if (!_linearityValidator.Validate(item, accTests, stage)) continue;
				// Unlike the eccentricity and repeatability mappers, an ID that is not a GUID only
				// skips this test instead of failing the import.
				if (!Guid.TryParse(item.Id, out var guid)) continue;
				IEnumerable<LinearityLinTestPoint> pointsSrc;
				// AsFound uses the as-found indications and AsLeft the
				// as-left ones. Points lacking the chosen value are excluded here, so the
				// indication read later is never null. Any other stage throws.
				switch (stage)
				{
					case CertificateStage.AsFound:
						pointsSrc = item.Points.Where(x => x.AsFound != null);
						break;
					case CertificateStage.AsLeft:
						pointsSrc = item.Points.Where(x => x.AsLeft != null);
						break;
					default: throw new NotSupportedException();
				}

				var points = new Collection<LinearityTestSetupPointDto>(FilterAndMapPoints(pointsSrc, minPointValue, stage, weightSetsProvider));
				// The point count is taken after filtering. A test with twelve source points,
				// three of them below the threshold, still qualifies with nine.
				if (points.Count < 2 || points.Count > 10) continue;

				result.Add(new LinearityTestSetupDto
				{
					CertificateId = accTests.CertificateId,
					Id = guid,
					Source = TestSource.Import,
					Points = points
				});
			}

			return result;
		}
		
		/// <summary>
		/// Maps each point's stage indication, tare and test load to a DTO, keeping the source
		/// order. It relies on the caller having already removed points without an indication for
		/// the stage, because indication.Actual is read without a null check.
		/// </summary>
		private static List<LinearityTestSetupPointDto> FilterAndMapPoints(
			IEnumerable<LinearityLinTestPoint> points,
			decimal minPointValue,
			CertificateStage stage,
			IWeightSetsProvider weightSetsProvider)
		{
			var result = new List<LinearityTestSetupPointDto>();
			foreach (var point in points)
			{
				DataXml.Numeric indication;
				switch (stage)
				{
					case CertificateStage.AsFound:
						indication = point.AsFound;
						break;
					case CertificateStage.AsLeft:
						indication = point.AsLeft;
						break;
					default: throw new NotSupportedException();
				}

				// The raw Actual value is compared with the threshold, so a load exactly equal to
				// it passes.
				if (point.TestLoad.Actual < minPointValue) continue;
				if (!WeightSearchHelper.TryMapWeights(weightSetsProvider, point.Weights, out var weights)) continue;

				result.Add(new LinearityTestSetupPointDto
				{
					Reading = new TestSetupReadingDto
					{
						Value = new Numeric(indication.Actual, indication.Format)
					},
					Tare = point.Tare == null
						? (RangedNumeric?) null
						: new RangedNumeric(point.Tare.Actual, point.Tare.Format),
					TestLoad = new TestLoadDto
					{
						TestLoad = new RangedNumeric(point.TestLoad.Actual, point.TestLoad.Format),
						Cmv = new Numeric(point.Cmv.Actual, point.Cmv.Format),
						UsedWeights = weights
					}
				});
			}

			return result;
		}
	}
}

/*
 * Turns the eccentricity tests of an ACC import into setup DTOs for one certificate stage.
 * MapTests maps the stage to a reading phase and keeps only each test's readings from that phase.
 * It then checks the test's ID, runs the injected validator and maps the weights before building
 * the DTO. A test is dropped if it has no readings for the phase, fails the validator or has
 * weights that cannot be mapped. An ID that is not a GUID, on a test that has readings, aborts the
 * whole import.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Application.TestMethods.Dto;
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
	internal class EccentricityTestsSetupMapper : IAccTestsMapper<EccentricityTestSetupDto>
	{
		/// <summary>
		/// Keys are compared ignoring case. "top" maps to Back (far side) and "bottom" to Front (near side); any other
		/// receptor value becomes Position.Unknown.
		/// </summary>
		private static readonly Dictionary<string, Position> LoadReceptorMap
			= new Dictionary<string, Position>(StringComparer.InvariantCultureIgnoreCase)
			{
				["left"] = Position.Left,
				["top"] = Position.Back,
				["right"] = Position.Right,
				["bottom"] = Position.Front
			};

		/// <summary>
		/// Decides for each test whether it is imported; a false result skips the test quietly
		/// rather than throwing.
		/// </summary>
		private readonly IAccTestImportValidator<EccentricityEccTest> _eccValidator;

		public EccentricityTestsSetupMapper(IAccTestImportValidator<EccentricityEccTest> eccValidator)
		{
			_eccValidator = eccValidator ?? throw new ArgumentNullException(nameof(eccValidator));
		}

		public Task<IEnumerable<EccentricityTestSetupDto>> MapTests(
			AccTests accTests,
			CertificateStage stage,
			IWeightSetsProvider weightSetsProvider,
			CancellationToken cancellationToken)
		{
			if (accTests == null) throw new ArgumentNullException(nameof(accTests));
			var phase = AccXmlTestSetupHelper.MapStage(stage);
            
            var result = new List<EccentricityTestSetupDto>();
			var shape = default(PlatformShape);

			// The order of checks matters: the empty-readings check runs before the GUID parse, so
			// a test with no readings in this phase is skipped even when its ID is not a GUID.
			foreach (var accTest in accTests.Eccentricity)
			{
				var readings = new Collection<EccentricityTestSetupReadingDto>(
					accTest.Readings.Where(x => x.Phase == phase)
						.Select(x => new EccentricityTestSetupReadingDto
						{
							PlatterLoc = x.PlatterLoc,
							Value = new Numeric(x.Actual, x.Format)
						}).ToList());

				if (readings.Count == 0) continue;

				if (!Guid.TryParse(accTest.Id, out var testId)) throw new AccTestsImportException("Error loading eccentricity test from ACC. Test ID is invalid");
				if (!_eccValidator.Validate(accTest, accTests, stage)) continue;
				if (!WeightSearchHelper.TryMapWeights(weightSetsProvider, accTest.Weights, out var weightIds))continue;

				// Shape and receptor fall back to PlatformShape.None and Position.Unknown when the
				// source text is not recognised. For example, receptor "Top" becomes
				// Position.Back, and "centre" becomes Position.Unknown.
				result.Add(new EccentricityTestSetupDto
				{
					CertificateId = accTests.CertificateId,
					Id = testId,
					Source = TestSource.Import,
					Shape = PlatformShapeEnumConverter.Instance.TryConvertToEnum(accTest.Shape, out shape)
						? shape
						: PlatformShape.None,
					LoadReceptor = LoadReceptorMap.TryGetValue(accTest.Receptor, out var position)
						? position
						: Position.Unknown,
					Point = new EccentricityTestSetupPointDto
					{
						TestLoad = new TestLoadDto
						{
							Cmv = new Numeric(accTest.Cmv.Actual, accTest.Cmv.Format),
							TestLoad = new RangedNumeric(accTest.TestLoad.Actual, accTest.TestLoad.Format),
							UsedWeights = weightIds
						},
						UseTare = accTest.UsesTare,
						Readings = readings
					}
				});
			}

			// The result is returned as an already completed task, because this mapper does no
			// asynchronous work.
			return Task.FromResult<IEnumerable<EccentricityTestSetupDto>>(result);
        }
	}
}

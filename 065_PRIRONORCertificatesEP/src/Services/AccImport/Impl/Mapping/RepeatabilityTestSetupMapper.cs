/*
 * Converts the repeatability tests of an ACC import into setup DTOs for one certificate stage.
 * Each test must have a parseable ID, or the import fails. It must also pass the injected
 * validator, have exactly ten readings in the phase derived from the stage, and have weights that
 * WeightSearchHelper can map; otherwise it is skipped. Tare and tare vessel are left empty, and
 * the smallest net weight is taken from the import's top-level value when one is given.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Services.AccImport.Impl.DataXml;
using PRIRONOR.Certificates.EP.Services.AccImport.Impl.Validation;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using Numeric = PRIRONOR.Certificates.Shared.Types.Numeric;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Impl.Mapping
{
	internal class RepeatabilityTestSetupMapper : IAccTestsMapper<RepeatabilityTestSetupDto>
	{
		private readonly IAccTestImportValidator<RepeatabilityRepTest> _repeatabilityValidator;

		public RepeatabilityTestSetupMapper(IAccTestImportValidator<RepeatabilityRepTest> repeatabilityValidator)
		{
			_repeatabilityValidator =
				repeatabilityValidator ?? throw new ArgumentNullException(nameof(repeatabilityValidator));
		}

		public Task<IEnumerable<RepeatabilityTestSetupDto>> MapTests(
			AccTests accTests,
			CertificateStage stage,
			IWeightSetsProvider weightSetsProvider,
			CancellationToken cancellationToken)
		{
			if (accTests == null) throw new ArgumentNullException(nameof(accTests));
			var phase = AccXmlTestSetupHelper.MapStage(stage);
			var result = new List<RepeatabilityTestSetupDto>();

			foreach (var item in accTests.Repeatability)
			{
				// The ID is checked before validation, so a bad ID throws even for a test the
				// validator would have rejected.
				if (!Guid.TryParse(item.Id, out var id)) throw new AccTestsImportException("Error loading repeatability test from ACC. Test ID is invalid");
				if (!_repeatabilityValidator.Validate(item, accTests, stage)) continue;
				var readings = new Collection<TestSetupReadingDto>(item.Readings
					.Where(x => x.Phase == phase)
					.Select(x => new TestSetupReadingDto
					{
						Value = new Numeric(x.Actual, x.Format)
					}).ToList());

				// Exactly ten readings are required, so nine or eleven readings in the phase drop
				// the test.
				if (readings.Count != 10) continue;
				if (!WeightSearchHelper.TryMapWeights(weightSetsProvider, item.Weights, out var weightIds)) continue;
				// SmallestNetWeight is shared by every test from the same import. Its precision is
				// the position of the last significant fractional digit of Snw.
				result.Add(new RepeatabilityTestSetupDto
				{
					CertificateId = accTests.CertificateId,
					Id = id,
					Source = TestSource.Import,
					Point = new RepeatabilityTestSetupPointDto
					{
						Tare = null,
						SmallestNetWeight = accTests.SnwSpecified
							? new RangedNumeric(accTests.Snw,
								accTests.Snw.GetLastSignificantFractionalDigitPosition())
							: (RangedNumeric?) null,
						TareVessel = null,
						TestLoad = new TestLoadDto
						{
							Cmv = new Numeric(item.Cmv.Actual, item.Cmv.Format),
							TestLoad = new RangedNumeric(item.TestLoad.Actual, item.TestLoad.Format),
							UsedWeights = weightIds
						},
						Readings = readings,
					}
				});
			}

			return Task.FromResult<IEnumerable<RepeatabilityTestSetupDto>>(result);
		}
	}
}

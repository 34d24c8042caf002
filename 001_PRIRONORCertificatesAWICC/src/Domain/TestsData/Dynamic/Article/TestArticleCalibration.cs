/*
 * Tracks the calibration of one test article on a target conveyor, from pre-weight and test load
 * through two static and two dynamic readings to a derived actual value. The pre-weight, test load
 * and reading setters each end by calling CalculateActualValue, which produces a result only once
 * all inputs exist. For article-type devices the pre-weight comes from the nominal mass and is
 * locked. Other devices supply pre-weight and load together through SetPreWeightAndTestLoad, which
 * clears stale readings when either input changes.
 */
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Impl.Services;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article
{
	public class TestArticleCalibration
	{
		private readonly List<WeightId> _usedWeightSets = new List<WeightId>();

		private readonly ITestArticleCalibrationRoundingService _articleCalibrationRoundingService;

		private ReadOnlyCollection<WeightId> _usedWeightSetItemsRo;


		public TestArticleCalibration(
			Guid articleId,
			AutomaticWeighingType deviceType,
			decimal nominalMass,
			decimal tare,
			TestArticleCalibrationTarget calibrationTarget,
			ConveyorId targetConveyorId,
			ITestArticleCalibrationRoundingService articleCalibrationRoundingService)
		{
			ArticleId = articleId;
			Tare = tare;
			CalibrationTarget = calibrationTarget;
			TargetConveyorId = targetConveyorId;
			_articleCalibrationRoundingService = articleCalibrationRoundingService ?? throw new ArgumentNullException(nameof(articleCalibrationRoundingService));

			// For other device types nominalMass is ignored and PreWeight stays null and unlocked,
			// so SetTestLoad fails until SetPreWeightAndTestLoad provides a pre-weight.
			if (deviceType != AutomaticWeighingType.Article)
			{
				return;
			}

			PreWeight = new Numeric(nominalMass,
				nominalMass,
				nominalMass.GetLastSignificantFractionalDigitPosition());

			PreWeightLocked = true;
		}


		public IReadOnlyCollection<WeightId> UsedWeights
			=> _usedWeightSetItemsRo ?? (_usedWeightSetItemsRo = new ReadOnlyCollection<WeightId>(_usedWeightSets));

		public Guid ArticleId { get; }

		public decimal Tare { get; }

		public TestArticleCalibrationTarget CalibrationTarget { get; }

		public ConveyorId TargetConveyorId { get; }

		public Numeric? CorrectionFactor { get; private set; }

		public void SetCorrectionFactor(decimal value)
		{
			// Accepts values strictly between -2 and 2, so 1.5 passes while 2 or -2 throw. The
			// value goes unrounded into both value slots.
			CorrectionFactor = new Numeric(value.RequireArgument(nameof(CorrectionFactor)).GreaterThan(-2).LessThan(2).PrecisionLessThanOrEqual(8),
				value,
				value.GetLastSignificantFractionalDigitPosition());
		}

		public Numeric? PreWeight { get; private set; }

		public bool PreWeightLocked { get; }


		public ITestLoad TestLoad { get; private set; }

		public async Task SetTestLoad(ITestLoad testLoad)
		{
			if (testLoad == null)
			{
				throw new DomainValidationException("Test load cannot be null");
			}

			if (!PreWeight.HasValue)
			{
				throw new DomainValidationException("Pre-Weight is not set");
			}

			// The load is checked against the rounded pre-weight. Readings already taken are kept,
			// and the actual value is recomputed.
			InternalSetTestLoad(PreWeight.Value.RoundedValue, testLoad);

			await CalculateActualValue().ConfigureAwait(true);
		}

		public async Task SetPreWeightAndTestLoad(decimal preWeight, ITestLoad testLoad)
		{
			if (PreWeightLocked)
			{
				throw new DomainValidationException("Cannot change Pre-Weight. It is locked.");
			}

			var initialPreWeight = PreWeight?.OriginalValue;
			var initialTestLoad = TestLoad;

			// Rounding runs before any state changes, and PreWeight is assigned only after the
			// test load check, so a rejected load leaves both pre-weight and load unchanged.
			var roundedPreWeight = await _articleCalibrationRoundingService.RoundPreWeight(preWeight).ConfigureAwait(true);

			// force TestLoad calculation if test load is reset
			if (testLoad != null)
			{
				// Here the range check uses the unrounded argument. A null testLoad leaves
				// TestLoad as it was.
				InternalSetTestLoad(preWeight, testLoad);
			}

			PreWeight = roundedPreWeight;

			// reset static & dynamik readings and the actual value derived from them if necessary
			if (initialPreWeight != preWeight || initialTestLoad != testLoad)
			{
				StaticReading1 = null;
				StaticReading2 = null;
				DynamicReading1 = null;
				DynamicReading2 = null;
				ActualValue = null;
			}

			await CalculateActualValue().ConfigureAwait(true);
		}

		public Numeric? StaticReading1 { get; private set; }

		public async Task SetStaticReading1(decimal value)
		{
			// Each reading is rounded for the calibration target and conveyor before it is stored;
			// the other three reading setters do the same.
			var roundedValue = await _articleCalibrationRoundingService.RoundTestValue(value, CalibrationTarget, TargetConveyorId).ConfigureAwait(true);
			StaticReading1 = roundedValue;
			await CalculateActualValue().ConfigureAwait(true);
		}

		public Numeric? StaticReading2 { get; private set; }

		public async Task SetStaticReading2(decimal value)
		{
			var roundedValue = await _articleCalibrationRoundingService.RoundTestValue(value, CalibrationTarget, TargetConveyorId).ConfigureAwait(true);
			StaticReading2 = roundedValue;
			await CalculateActualValue().ConfigureAwait(true);
		}

		public Numeric? DynamicReading1 { get; private set; }

		public async Task SetDynamicReading1(decimal value)
		{
			var roundedValue = await _articleCalibrationRoundingService.RoundTestValue(value, CalibrationTarget, TargetConveyorId).ConfigureAwait(true);
			DynamicReading1 = roundedValue;
			await CalculateActualValue().ConfigureAwait(true);
		}

		public Numeric? DynamicReading2 { get; private set; }

		public async Task SetDynamicReading2(decimal value)
		{
			var roundedValue = await _articleCalibrationRoundingService.RoundTestValue(value, CalibrationTarget, TargetConveyorId).ConfigureAwait(true);
			DynamicReading2 = roundedValue;
			await CalculateActualValue().ConfigureAwait(true);
		}

		public Numeric? ActualValue { get; private set; }

		public bool Calibrated => ActualValue.HasValue;

		private void InternalSetTestLoad(decimal preWeight, ITestLoad testLoad)
		{
			var minimum = preWeight * 0.85m;
			var maximum = preWeight * 1.15m;

			// Bounds are inclusive: a pre-weight of 200 accepts loads from 170 to 230, while
			// 169.99 throws.
			if (testLoad.TestLoadValue < minimum || testLoad.TestLoadValue > maximum)
			{
				throw new DomainValidationException($"Test Load must be within +/-15% ({minimum} - {maximum}) of Pre-Weight");
			}

			TestLoad = testLoad;
		}

		private async Task CalculateActualValue()
		{
			// Returns without touching ActualValue while any input is missing. Any reset in
			// SetPreWeightAndTestLoad has already cleared that value.
			if (TestLoad == null ||
			    StaticReading1 == null ||
			    StaticReading2 == null ||
			    DynamicReading1 == null ||
			    DynamicReading2 == null)
			{
				return;
			}

			// actual value = test load + (test load / (static1 + static2) * (dynamic1 - static1 + dynamic2 - static2)) - tare	

			var actualValue =
				(decimal) TestLoad.TestLoadValue +
				(decimal) TestLoad.TestLoadValue /
				(StaticReading1.Value.OriginalValue + StaticReading2.Value.OriginalValue)
				* (DynamicReading1.Value.OriginalValue - StaticReading1.Value.OriginalValue
				  + DynamicReading2.Value.OriginalValue - StaticReading2.Value.OriginalValue)
				- Tare;

			// The formula uses the original, unrounded readings. Test load 100, statics 50 and 50,
			// dynamics 51 and 49.5, and tare 2 give 100 + 100/100 × 0.5 − 2 = 98.5 before
			// rounding. A static sum of zero makes the decimal division throw
			// DivideByZeroException.
			var roundedValue = await _articleCalibrationRoundingService.RoundTestValue(actualValue, CalibrationTarget, TargetConveyorId).ConfigureAwait(true);

			ActualValue = roundedValue;
		}
	}
}

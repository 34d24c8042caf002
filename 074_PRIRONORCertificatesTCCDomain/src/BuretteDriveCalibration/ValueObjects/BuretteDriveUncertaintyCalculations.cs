/*
 * Computes the expanded uncertainty of a burette drive stroke. It takes three standard
 * uncertainties (micrometer, temperature effect and repeatability), combines them as the root of
 * their sum of squares and multiplies the result by 2. The static constructor fills the
 * square-root and per-stroke factor tables once, and every instance shares them. The per-stroke
 * tables are keyed by the nominal stroke value, so only strokes of 1.0, 0.5 and 0.1 can be
 * calculated.
 */
using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.ValueObjects
{
	public sealed class BuretteDriveUncertaintyCalculations: ValueObject
	{
		/// <summary>
		/// Holds the square roots of the divisors used below. Only the keys 3, 5, 6, 10, 12 and 50
		/// exist, and any other key throws.
		/// </summary>
		private static readonly Dictionary<int, decimal> _sqrt = new Dictionary<int, decimal>();

		/// <summary>
		/// Both tables are keyed by nominal stroke value. Decimal keys compare by value, so 1M
		/// finds the 1.0M entry.
		/// </summary>
		private static readonly Dictionary<decimal, decimal> _confidenceFactor = new Dictionary<decimal, decimal>();
		private static readonly Dictionary<decimal, decimal> _replicasFactor = new Dictionary<decimal, decimal>();

		private static readonly decimal HalfRange = 5M;

		//this value is the coefficient to be used for the °C */
		private static readonly decimal CoefficientOfExpansion = 0.0000115M;

		/// <summary>
		/// FillSqrt must run before FillReplicasFactor, because FillReplicasFactor reads _sqrt[5],
		/// _sqrt[10] and _sqrt[50].
		/// </summary>
		static BuretteDriveUncertaintyCalculations()
		{
			FillSqrt();
			FillConfidenceFactor();
			FillReplicasFactor();
		}

		private BuretteDriveUncertaintyCalculations()
		{
		}

		public decimal Value { get; init; }

		/// <summary>
		/// Always returns success through the implicit Result conversion. A stroke value missing
		/// from the factor tables throws KeyNotFoundException instead of producing a validation
		/// error.
		/// </summary>
		internal static Result<BuretteDriveUncertaintyCalculations, IValidationState> Create(decimal standardDev, NominalStroke nominalStroke, BuretteDriveTestSetup testSetup)
		{
			return new BuretteDriveUncertaintyCalculations()
			{
				Value = Calculate(standardDev, nominalStroke, testSetup),
			};
		}

		private static decimal Calculate(decimal standardDev, NominalStroke nominalStroke, BuretteDriveTestSetup testSetup)
		{
			var ums = CalculateUncertaintyForMicrometer(testSetup.MicrometerSettings);

			var utt = CalcuateUncertaintyForTemperature(testSetup.StrokeLength, nominalStroke.Value);

			// Only the repeatability term is multiplied by 1000 here. The temperature term applies
			// its own factor of 1000 inside CalcuateTempEffect.
			var urep = CalculateRepeatability(standardDev, nominalStroke.Value) * 1000;

			// Expanded Uncertainty
			return ((decimal)Math.Sqrt((double)((ums * ums) + (utt * utt) + (urep * urep)))) * 2;
		}

		/// <summary>
		/// Divides span of error and repeatability by √6 and resolution by √12, then combines them
		/// in quadrature. For example, span 0.002 with zero repeatability and resolution gives
		/// 0.002 / 2.449 ≈ 0.00082.
		/// </summary>
		private static decimal CalculateUncertaintyForMicrometer(MicrometerSettings settings)
		{
			if (settings == null)
			{
				throw new ArgumentNullException(nameof(settings));
			}
			// Maximum error from manufacturer specification
			var A1 = settings.SpanOfError / _sqrt[6];

			// Repeatability Micrometer from manufacturer specification
			var B1 = settings.Repeatability / _sqrt[6];

			// Resolution Micrometer from manufacturer specification
			var C1 = settings.Resolution / _sqrt[12];

			// Micrometer
			return (decimal)Math.Sqrt((double)((A1 * A1) + (B1 * B1) + (C1 * C1)));
		}

		private static decimal CalcuateUncertaintyForTemperature(decimal strokeLength, decimal percent)
		{
			var Uteff = CalcuateTempEffect(strokeLength, percent);
			var teffUncertainty = Uteff / _sqrt[3];
			return teffUncertainty;
		}

		/// <summary>
		/// Worked example: stroke length 40 and percent 0.5 give 40 × 500 × 0.0000115 × 5 = 1.15,
		/// which CalcuateUncertaintyForTemperature divides by √3 to get about 0.664.
		/// </summary>
		private static decimal CalcuateTempEffect(decimal strokeLength, decimal percent)
		{
			var percentWater = percent * 1000;
			var urel = strokeLength * percentWater * CoefficientOfExpansion * HalfRange;
			return urel;
		}

		/// <summary>
		/// Divides the confidence-scaled deviation by the root of the replica count for the stroke.
		/// For example, percent 1.0 and deviation 0.001 give 1.14 × 0.001 / √5 ≈ 0.00051, which
		/// Calculate scales to 0.51.
		/// </summary>
		private static decimal CalculateRepeatability(decimal standardDev, decimal percent)
		{
			/* Sample standard deviation determined from the test (measured parameter). */
			decimal stdEst = standardDev;

			var coefconf = _confidenceFactor[percent];

			/* Number of sample points (parameter for calculation). */
			var r = _replicasFactor[percent];

			decimal urep = coefconf * stdEst / r;

			return urep;
		}

		/// <summary>
		/// The roots are computed in double and cast to decimal, so they carry only double
		/// precision.
		/// </summary>
		private static void FillSqrt()
		{
			int[] arr = new int[] { 3, 5, 6, 10, 12, 50 };
			foreach (int i in arr)
			{
				_sqrt.Add(i, (decimal)Math.Sqrt(i));
			}
		}

		/// <summary>
		/// Holds the confidence factors per nominal stroke value; smaller strokes get factors
		/// closer to 1.
		/// </summary>
		private static void FillConfidenceFactor()
		{
			_confidenceFactor.Add(1.0M, 1.14M);
			_confidenceFactor.Add(0.5M, 1.06M);
			_confidenceFactor.Add(0.1M, 1.01M);
		}

		private static void FillReplicasFactor()
		{
			_replicasFactor.Add(1.0M, _sqrt[5]);
			_replicasFactor.Add(0.5M, _sqrt[10]);
			_replicasFactor.Add(0.1M, _sqrt[50]);
		}

		protected override IEnumerable<object> GetEqualityComponents()
		{
			yield return Value;
		}
	}
}

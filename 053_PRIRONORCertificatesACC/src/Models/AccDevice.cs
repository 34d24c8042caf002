/*
 * Extends the certificate weighing device with ACC data: location, instrument type code,
 * generic-model flag, partial calibration and pre-test settings, and an optional high-resolution
 * readability. When HighResolutionValue has an actual value, each readability override returns
 * that value in place of the range-based one. The overloads taking ignoreOverride let callers
 * bypass it and get the base value. Partial calibration narrows the usable ranges through
 * FilterRange, which GetRange and both GetMaxCapacity variants consult. Ranges built by the
 * protected factory are AccRange objects tied to this device.
 */
namespace PRIRONOR.Certificates.ACC.Models
{
	using System;
	using System.Linq;
	using System.Xml.Serialization;
	using Common.ArmService;
	using Common.Models;
	using Range = PRIRONOR.Certificates.Common.Models.Range;
	using Common.Utils;

	[Serializable]
	public class AccDevice : CertificateWeighingDevice, IAccDevice
	{
		/// <summary>
		/// Creates non-null partial calibration and pre-test settings so FilterRange and callers
		/// can read them without null checks. This parameterless form is the one XML
		/// deserialization uses.
		/// </summary>
		public AccDevice()
		{
			this.UsePartialCalibration = new PartialCalibration();
			this.PreTestSettings = new PreTest();
		}

		/// <summary>
		/// Copies location, the generic-model flag and the instrument type code from the device's
		/// weighing configuration, then creates the same default partial calibration and pre-test
		/// objects as the parameterless constructor.
		/// </summary>
		public AccDevice(Device device)
			: base(device)
		{
			this.Location = device.Location;
			this.InstrumentTypeCode = device.DeviceConfigurationWeighingData.InstrumentType;
			this.IsGenericModel = device.IsGenericModel;
			this.UsePartialCalibration = new PartialCalibration();
			this.PreTestSettings = new PreTest();
		}

		public CalibrationWeightSetType? AsFoundWeightsTypeUsedForCalibration { get; set; }

		public CalibrationWeightSetType? AsLeftWeightsTypeUsedForCalibration { get; set; }

		public bool IsGenericModel { get; set; }

		public string InstrumentTypeCode { get; set; }
		
		public string Location { get; set; }

		public bool IsMaxNMinusD { get; set; }

		public NumberDisplay HighResolutionValue { get; set; }

		public PartialCalibration UsePartialCalibration { get; set; }

		public PreTest PreTestSettings { get; set; }

		/// <summary>
		/// Computed from UnitOfMeasure on every read and excluded from XML, so it is never stored
		/// and always follows the current unit.
		/// </summary>
		[XmlIgnore]
		public bool IsMetricDevice
		{
			get { return !UnitConversionInstance.WeightConverter.IsImperial(UnitOfMeasure); }
		}

		public override double GetVerification(double load)
		{
			return base.GetVerification(load, 0.0);
		}

		/// <summary>
		/// When ignoreOverride is true, the base range-based readability is returned even if
		/// HighResolutionValue holds an actual value; otherwise the overrides below apply.
		/// Overloads without a tare pass 0.0.
		/// </summary>
		public double GetReadability(Range range, bool ignoreOverride)
		{
			return ignoreOverride ? base.GetReadability(range) : GetReadability(range);
		}

		public double GetReadability(double load, bool ignoreOverride)
		{
			return ignoreOverride ? base.GetReadability(load, 0.0) : GetReadability(load, 0.0);
		}

		public double GetReadability(double load, double tare, bool ignoreOverride)
		{
			return ignoreOverride ? base.GetReadability(load, tare) : GetReadability(load, tare);
		}

		public double GetBoundaryReadability(double load, bool ignoreOverride)
		{
			return ignoreOverride ? base.GetBoundaryReadability(load, 0.0) : GetBoundaryReadability(load, 0.0);
		}

		public double GetBoundaryReadability(double load, double tare, bool ignoreOverride)
		{
			return ignoreOverride ? base.GetBoundaryReadability(load, tare) : GetBoundaryReadability(load, tare);
		}

		public double GetReadability(RangeOption option, bool ignoreOverride)
		{
			return ignoreOverride ? base.GetReadability(option) : GetReadability(option);
		}

		/// <summary>
		/// Takes the ranges that pass FilterRange, or all of them when ignorePartialCalibration is
		/// true, and returns the capacity of the one with the coarsest readability. Example: range
		/// 1 with d 0.01 up to 60 and range 2 with d 0.02 up to 120, with partial calibration at
		/// 100, leave only range 1. When no range qualifies, the base LeftMax capacity is used.
		/// </summary>
		public double GetMaxCapacity(bool ignorePartialCalibration)
		{
			var possibleLastRanges = Ranges.Where(x => this.FilterRange(x) || ignorePartialCalibration).OrderBy(x => x.Readability);
			if (possibleLastRanges.Any())
			{
				return (double)possibleLastRanges.Last().GetMaxCapacity(ignorePartialCalibration);
			}

			return GetMaxCapacity(RangeOption.LeftMax);
		}

		/// <summary>
		/// Toploading instruments compare load plus tare, others the load alone, and the smallest
		/// range whose capacity reaches that value wins. Example: ranges up to 60 and 120, load 50
		/// and tare 20 on toploading give 70, which selects the 120 range. When none fits, the last
		/// unfiltered range is returned.
		/// </summary>
		public override Range GetRange(double load, double tare, bool ignoreFiltering = false)
		{
			var checkLoad = InstrumentType.Equals(RangeType.Toploading) ? load + tare : load;
			var filter = ignoreFiltering ? Ranges : Ranges.Where(this.FilterRange);
			return filter.Where(x => x.GetMaxCapacity(ignoreFiltering).GreaterThanOrAlmostEqual(checkLoad))
				.OrderBy(x => x.GetMaxCapacity(ignoreFiltering))
				.FirstOrDefault() ?? Ranges.Last();
		}

		/// <summary>
		/// A set HighResolutionValue.Actual replaces the readability for every range, load and
		/// option, and the overrides below follow the same rule.
		/// </summary>
		public override double GetReadability(Range range)
		{
			if (this.HighResolutionValue != null)
			{
				if (this.HighResolutionValue.Actual.HasValue)
				{
					return this.HighResolutionValue.Actual.Value;
				}	
			}
			
			return base.GetReadability(range);
		}

		public override double GetReadability(double load)
		{
			if (this.HighResolutionValue != null)
			{
				if (this.HighResolutionValue.Actual.HasValue)
				{
					return this.HighResolutionValue.Actual.Value;
				}
			}

			return base.GetReadability(load);
		}

		public override double GetReadability(double load, double tare)
		{
			if (this.HighResolutionValue != null)
			{
				if (this.HighResolutionValue.Actual.HasValue)
				{
					return this.HighResolutionValue.Actual.Value;
				}
			}
			
			return base.GetReadability(load, tare);
		}

		public override double GetBoundaryReadability(double load)
		{
			if (this.HighResolutionValue != null)
			{
				if (this.HighResolutionValue.Actual.HasValue)
				{
					return this.HighResolutionValue.Actual.Value;
				}
			}
			
			return base.GetBoundaryReadability(load);
		}

		public override double GetBoundaryReadability(double load, double tare)
		{
			if (this.HighResolutionValue != null)
			{
				if (this.HighResolutionValue.Actual.HasValue)
				{
					return this.HighResolutionValue.Actual.Value;
				}
			}
			
			return base.GetBoundaryReadability(load, tare);
		}

		public override double GetReadability(RangeOption option)
		{
			if (this.HighResolutionValue != null)
			{
				if (this.HighResolutionValue.Actual.HasValue)
				{
					return this.HighResolutionValue.Actual.Value;
				}
			}

			return base.GetReadability(option);
		}

		/// <summary>
		/// Ranges are sorted by actual max capacity. A number that matches no range returns the
		/// largest actual capacity among the filtered ranges. With IsMaxNMinusD, every range except
		/// the highest loses one readability step: a 60 range with d 0.01 below a 120 range gives
		/// 59.99, while the 120 range stays at 120.
		/// </summary>
		public override double GetMaxCapacity(int rangeNumber = 0)
		{
			var all = Ranges.OrderBy(x => x.MaxCapacity.ActualValue).ToList();
			var current = all.FirstOrDefault(x => x.Number == rangeNumber);
			if (current == null)
			{
				return Ranges.Where(this.FilterRange).Max(x => x.MaxCapacity.ActualValue);
			}

			var index = all.IndexOf(current);
			return (double)all[index].MaxCapacity -
				   (IsMaxNMinusD ? (all.Count > index + 1 ? all[index].Readability : 0.0) : 0.0);
		}

		/// <summary>
		/// Range 1 is always kept. Other ranges stay unless partial calibration is selected and
		/// their max capacity exceeds PartialCalibrationValue: with a value of 150, ranges of 120
		/// and 150 stay and a 600 range is dropped.
		/// </summary>
		protected override bool FilterRange(Range range)
		{
			if (range.Number != 1 && UsePartialCalibration != null)
			{
				return (UsePartialCalibration.PartialCalibrationSelected && range.MaxCapacity.LessThanOrAlmostEqual(this.UsePartialCalibration.PartialCalibrationValue)) || !UsePartialCalibration.PartialCalibrationSelected;
			}
			
			return true;
		}

		/// <summary>
		/// Builds an AccRange tied to this device, with both BaseMaxCapacity and MaxCapacity set to
		/// cap. A null e leaves Verification null.
		/// </summary>
		protected override Range GetRange(decimal? cap, decimal d, decimal? e)
		{
			return new AccRange(this)
			{
				BaseMaxCapacity = (double)cap, 
				MaxCapacity = (double)cap,
				Readability = (double)d,
				Verification = e == null ? (double?)null : (double)e,
			};
		}
	}
}

/*
 * One row of the generator current test, holding a reading and a voltage reading. It derives the
 * current from the voltage and the certified resistance, and reports the deviation of the reading
 * from that current. ReadingRequired can be replaced by a delegate from the parent, and ToModel
 * packs the row into a test point for saving.
 */
using System;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Titrator.Models;

namespace NorreRo.Titrator.ViewModels.GeneratorCurrent
{
	public sealed class GeneratorCurrentReading : TitratorBaseReading
	{
		private readonly double? _certifiedOhmValue;
		private readonly Func<bool> _readingRequired;

		private double? _voltageReading;

		public GeneratorCurrentReading(GeneratorCurrentTestViewModel parentListener, int orderNbr, double testValue,
			string testValueFormatString, double reading, double voltageReading, string readingFormat,
			string unitOfMeasure, double tolerance, string tolernceFormatStirng, bool isOptional,
			double? certifiedOhmValue, Func<bool> readingRequired)
			: base(parentListener, orderNbr, testValue, testValueFormatString, reading, tolerance, tolernceFormatStirng, readingFormat, unitOfMeasure)
		{
			_certifiedOhmValue = certifiedOhmValue;
			_readingRequired = readingRequired;

			VoltageReading = voltageReading;
			DefaultVoltageReading = voltageReading;

			IsOptional = isOptional;

			// The deviation's decimal count is taken from the value GetMinValueFromStringFormat
			// yields for the tolerance format.
			AbsDeviationDecimalDigistCount = ToleranceFormatString.GetMinValueFromStringFormat().GetFullDecimalCount();
		}
        
		public double DefaultVoltageReading { get; private set; }

		public bool IsOptional { get; private set; }

		public double? VoltageReading
		{
			get => _voltageReading;
			set
			{
				_voltageReading = value;
				RaisePropertyChanged(() => VoltageReading);
				RaiseAfterReadingChanged();
            }
		}

        /// <summary>
        /// Divides the voltage by the certified resistance, e.g. 2.5 / 100 = 0.025; with no
        /// certified value the division is null and the result falls back to 1, and a missing
        /// voltage counts as 0.
        /// </summary>
        public double CurrentValue => (VoltageReading.GetValueOrDefault() / _certifiedOhmValue).GetValueOrDefault(1);
        public override double Deviation => CurrentValue - Reading.GetValueOrDefault();

        /// <summary>
        /// Optional rows get a delegate that follows the parent's PerformOptionalTests; rows
        /// without one use the base rule.
        /// </summary>
        public override bool ReadingRequired()
		{
			return _readingRequired != null
				? _readingRequired()
				: base.ReadingRequired();
		}

		/// <summary>
		/// Raised by the parent when optional tests are toggled, so bindings re-read both values.
		/// </summary>
		public void FieldRequiredChanged(object sender, EventArgs e)
		{
			RaisePropertyChanged(() => Reading);
			RaisePropertyChanged(() => VoltageReading);
		}

		public GeneratorCurrentTestPoint ToModel()
        {
            return new GeneratorCurrentTestPoint(OrderNbr, IsOptional, TestValue, TestValueFormatString, UnitOfMeasure, _certifiedOhmValue,
				                       new GeneratorCurrentTestPointReading(Reading.GetValueOrDefault(), VoltageReading.GetValueOrDefault(), ReadingFormatString,
						                       Tolerance, ToleranceFormatString, Result, Deviation, ToleranceFormatString,
						                       CurrentValue, ToleranceFormatString));

        }

        protected override void RaiseAfterReadingChanged()
		{
			base.RaiseAfterReadingChanged();
			RaisePropertyChanged(() => CurrentValue);
		}
	}
}

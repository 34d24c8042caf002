/*
 * Holds one analog output reading: a fixed expected current and a user-entered measured current.
 * An absolute deviation and a pass/fail result against a fixed 0.05 limit are derived from them.
 * CreateMeasurement copies these into an M300ISMM800Measurement. ReadMeasurement restores only the
 * measured value, since everything else is recomputed from it.
 */
using System;

using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Models.Calibration;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.M300ISMM800
{
	public class AnalogOutputReadingVM : BaseChildVM<IPCCCertificate, AnalogOutputReadingsSectionVM>
	{
		public AnalogOutputReadingVM(IPCCCertificate certificate,
			IProxy proxy,
			ICertificateNavigation navigation,
			ILanguageInstance language,
			string screenName,
			IDateTimeFormatProvider dateTimeFormatProvider,
			AnalogOutputReadingsSectionVM parentVm,
			decimal expectedCurrent) : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
		{
			ExpectedCurrent = expectedCurrent;
		}

		public decimal ExpectedCurrent { get; }

		private decimal? _measured;

		public decimal? Measured
		{
			get { return _measured; }
			set
			{
				if (_measured == value)
					return;

				_measured = value;
				RaisePropertyChanged(() => Measured);
				RaisePropertyChanged(() => Deviation);
				// Deviation and PassFail are computed on read, so they are notified whenever the
				// measured value changes.
				RaisePropertyChanged(() => PassFail);
			}
		}

		public decimal? Deviation
		{
			get
			{
				var measured = Measured;
				var expected = ExpectedCurrent;
				if (measured == null)
					return null;

				// The difference is absolute, not a percentage: expected 12 and measured 12.04
				// give 0.04.
				return measured.Value - expected;
			}
		}

		public decimal Limit { get { return 0.05m; } }

		public IndicationResult PassFail
		{
			get
			{
				if (Deviation == null)
					return IndicationResult.NotSet;

				// The comparison is strict, so a deviation of exactly 0.05 fails.
				return Math.Abs(Deviation.Value) < Limit ? IndicationResult.Pass : IndicationResult.Fail;
			}
		}

		public M300ISMM800Measurement CreateMeasurement()
		{
			var deviationForOutput = Deviation;
			
			return new M300ISMM800Measurement
			{
				Limit = (DecimalNumberDisplay)Limit,
				ExpectedCurrent = new DecimalNumberDisplay(ExpectedCurrent, "F2"),
				MeasuredCurrent = (DecimalNumberDisplay)Measured,
				Deviation = new DecimalNumberDisplay(deviationForOutput, "F2"),
				PassFail = PassFail
			};
		}

		public void ReadMeasurement(M300ISMM800Measurement measurement)
		{
			// The measurement must not be null. The expected current stays as constructed.
			Measured = (decimal?)measurement.MeasuredCurrent;
		}
	}
}

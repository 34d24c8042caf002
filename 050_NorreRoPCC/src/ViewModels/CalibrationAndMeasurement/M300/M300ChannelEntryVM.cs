/*
 * Represents one calibration point row: a label value and a measured value entered by the user. A
 * percent error and a pass/fail result against the row's fixed limit are derived from them on
 * every read. GetChannelEntry packs the current state into a PointChannelEntry, and
 * ReadChannelEntry restores the two inputs from one.
 */
using System;
using NorreRo.Core;
using System.Linq.Expressions;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.Certificates.PCC.Contracts;
using NorreRo.Core.ViewModels;
using NorreRo.Core.Processes;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.M300
{
	public class M300ChannelEntryVM : BaseChildVM<IPCCCertificate, M300CalibrationVM>
	{
		private const string ResLimitDisplayFormat = "0.0";
		private const string TempLimitDisplayFormat = "0.00";

		public enum ChannelEntryType
		{
			Res,
			Temp
		}

		private readonly string _calibrationPointValue;
		private readonly decimal _limit;

		public M300ChannelEntryVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName,
					IDateTimeFormatProvider dateTimeFormatProvider, M300CalibrationVM parentVm, ChannelEntryType entryType, string calibrationPointValue, decimal limit)
					: base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
		{
			_calibrationPointValue = calibrationPointValue;
			EntryType = entryType;
			_limit = limit;
			// Resistance limits display with one decimal and temperature limits with two, so 0.5
			// shows as "0.5" and 1.3 as "1.30".
			_limitFormat = EntryType == ChannelEntryType.Res ? ResLimitDisplayFormat : TempLimitDisplayFormat;
		}

		public ChannelEntryType EntryType { get; }

		public string Limit
		{
			get { return _limit.ToString(_limitFormat); }
		}

		public string CalibrationPoint
		{
			get
			{
				// The translated prefix is looked up on every read, which is why
				// TranslationsUpdated re-raises this property.
				return (EntryType == ChannelEntryType.Res
					? Translations["LabelPart_Res"]
					: Translations["LabelPart_Temp"]) + " " + _calibrationPointValue;
			}
		}

		protected override void TranslationsUpdated()
		{
			base.TranslationsUpdated();
			RaisePropertyChanged(() => CalibrationPoint);
		}

		private decimal? _labelVal;
		private readonly string _limitFormat;

		public decimal? LabelVal
		{
			get { return _labelVal; }
			set
			{
				if (_labelVal == value)
					return;

				_labelVal = value;
				RaisePropertyChanged(() => LabelVal);
				// EntryError and PassFail have no backing fields, so they are notified here
				// whenever an input changes.
				RaisePropertyChanged(() => EntryError);
				RaisePropertyChanged(() => PassFail);
			}
		}

		private decimal? _measVal;

		public decimal? MeasVal
		{
			get { return _measVal; }
			set
			{
				if (_measVal == value)
					return;

				_measVal = value;
				RaisePropertyChanged(() => MeasVal);
				RaisePropertyChanged(() => EntryError);
				RaisePropertyChanged(() => PassFail);
			}
		}

		public decimal? EntryError
		{
			get
			{
				if (LabelVal == null || MeasVal == null)
					return null;

				// Relative error in percent: label 100 and measured 100.4 give 0.4. A zero label
				// yields 0 instead of dividing by zero.
				return LabelVal.Value == 0 ? 0m : ((MeasVal.Value - LabelVal.Value) / LabelVal.Value) * 100m;
			}
		}

		public IndicationResult PassFail
		{
			get
			{
				if (EntryError == null)
					return IndicationResult.NotSet;

				// The comparison is strict, so an error of exactly the limit fails: 0.4 passes
				// against 0.5, but 0.5 does not.
				return Math.Abs(EntryError.Value) < _limit ? IndicationResult.Pass : IndicationResult.Fail;
			}
		}

		/// <summary>
		/// The error format uses as many decimals as GetFullDecimalCount reports, capped at four.
		/// It falls back to F2 when no error can be computed.
		/// </summary>
		public PointChannelEntry GetChannelEntry()
		{
			return new PointChannelEntry
			{
				Limit = new DecimalNumberDisplay
				{
					ActualValue = _limit,
					Format = _limitFormat
				},
				Point = CalibrationPoint,
				Error = new DecimalNumberDisplay
				{
					Format = EntryError != null
						? $"F{Math.Min(EntryError.Value.GetFullDecimalCount(), 4)}"
						: "F2",
					Actual = EntryError
				},
				LabelVal = new DecimalNumberDisplay
				{
					Actual = LabelVal
				},
				MeasVal = new DecimalNumberDisplay
				{
					Actual = MeasVal
				},
				PassFail = PassFail
			};
		}

		public void ReadChannelEntry(PointChannelEntry channelEntry)
		{
			if (channelEntry == null)
				return;
			
			// Assigning through the properties fires the notifications, so the derived error and
			// result refresh.
			LabelVal = (decimal?)channelEntry.LabelVal;
			MeasVal = (decimal?)channelEntry.MeasVal;
		}
	}
}

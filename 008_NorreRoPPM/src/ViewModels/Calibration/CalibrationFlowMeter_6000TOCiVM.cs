/*
 * Edits ten nullable decimal flow and temperature calibration values plus a grouped list of
 * calibration-info rows, and copies them to and from the certificate's calibration data.
 * InitializeViewModel fills the rows either from the stored FlowMeterTemperatureTest_6000TOCi of a
 * resumed certificate or from the PPMSettings calibration tests for the device model and
 * maintenance type, then initializes each group. Save runs the other way: it makes sure the
 * certificate holds a CalibrationData_TOC_Full, maps this view model onto a new test model,
 * replaces that model's rows with the groups' ToModel output, and sets formats before the base
 * save. Validity and messages are gathered from the row groups.
 */
using NorreRo.PPM.Helpers;
using NorreRo.PPM.LookupFiles;
using NorreRo.PPM.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.CalibrationData;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.Certificates.PPM.Models.FlowMeterTemperatureTest;
using PRIRONOR.TypeMapping;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.ViewModels.Calibration.CalibrationInfo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.PPM.ViewModels.Calibration
{
	public class CalibrationFlowMeter_6000TOCiVM : BaseVM<IPPMCertificate>
	{
		public CalibrationFlowMeter_6000TOCiVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory) : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
		{
			CalibrationInfoData = new NamedList<GroupedRowCalibrationInfoBaseVM>();
			_mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
			_certificateDataFactory = certificateDataFactory ?? throw new ArgumentNullException(nameof(certificateDataFactory));
			_screenChildFactory = screenChildFactory ?? throw new ArgumentNullException(nameof(screenChildFactory));
			// The handler is subscribed once per instance and passes this view model to
			// Specification.VerifyChanges each time OnMovingNext is raised.
			OnMovingNext += () => CurrentCertificate.Specification.VerifyChanges(this);

			Header = new HeaderVM(this, ScreenName);
			Footer = new FooterVM(this);
		}

		/// <summary>
		/// The screen is hidden when the maintenance type is NA, or when the settings lookup
		/// returns null or only groups with no tests. It uses the same lookup as the fresh branch
		/// of InitializeViewModel, so it is shown only when that branch would find at least one
		/// test.
		/// </summary>
		public override bool ShouldDisplay()
		{
			if (CurrentCertificate.Customer.MaintenanceType == MaintenanceType.NA) return false;
			var tests = PPMSettings.GetCalibrationTests(SettingName.CalibrationFlowMeter, SettingType.General, CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType);
			return tests != null && tests.SelectMany(t => t.CalibrationTests).Any();
		}

		public override void InitializeViewModel()
		{
			base.InitializeViewModel();

			// Both casts use as, so a calibration or test of another type gives null and falls
			// through to the settings branch instead of throwing.
			var calibrationData = (CurrentCertificate.Calibration as CalibrationData_TOC_Full)?.FlowMeterTemperatureTest as FlowMeterTemperatureTest_6000TOCi;
			if (CurrentCertificate.IsResumed && calibrationData != null)
			{
				// The mapper copies the stored scalar values onto this view model's properties
				// before the rows are rebuilt.
				_mapper.Map(calibrationData, this);

				// A null stored row list yields no rows. Restored rows are created with
				// SettingName.CalibrationFlowMeter, while fresh rows get their model type's
				// Section. Rows are grouped by Section, with groups in order of first appearance.
				CalibrationInfoData.AddRange(
					(calibrationData.FlowMeterCalibrationInfoData?.Select(si => _mapper.Map(si, _screenChildFactory.CreateCalibrationInfo(this, si, SettingName.CalibrationFlowMeter))) ?? Enumerable.Empty<CalibrationInfoBaseVM>())
					.GroupBy(grp => grp.Section)
					.Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)));
			}

			// This condition is the exact negation of the one above, so exactly one of the two
			// branches adds rows.
			if(!CurrentCertificate.IsResumed || calibrationData == null)
			{
				// The SelectMany result selector pairs each test with its model type so every row
				// gets that type's Section. For example, types A with two tests and B with one
				// test give two groups of two and one rows.
				CalibrationInfoData.AddRange(
					(PPMSettings.GetCalibrationTests(SettingName.CalibrationFlowMeter, SettingType.General, CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType) ?? Enumerable.Empty<CalibrationModelType>())
					.SelectMany(m => m.CalibrationTests, (m, t) => _mapper.Map(t, _screenChildFactory.CreateCalibrationInfo(this, t, m.Section)))
					.GroupBy(grp => grp.Section)
					.Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)));
			}

			// Groups are initialized only after all of them have been added.
			foreach (var item in CalibrationInfoData)
				item.InitializeViewModel();
		}

		public override IEnumerable<Message> GetChildMessages()
		{
			// Flattens the messages of every group, evaluated lazily on enumeration.
			return CalibrationInfoData.SelectMany(sp => sp.Messages);
		}

		protected override void Save()
		{
			// An existing CalibrationData_TOC_Full is kept, so its other data survives. A null or
			// differently typed calibration is replaced by a new object from the factory.
			var calibrationData = CurrentCertificate.Calibration as CalibrationData_TOC_Full ?? _certificateDataFactory.CreateCalibrationDataFor_TocFull();
			CurrentCertificate.Calibration = calibrationData;

			// A new test model is built on each save and replaces the previous one, rather than
			// updating it.
			var dataModel = _mapper.Map(this, _certificateDataFactory.CreateFlowMeterTemperatureTestFor_6000ToCi());
			calibrationData.FlowMeterTemperatureTest = dataModel;
			// Clearing first leaves the list holding only the current rows, whatever the mapper or
			// factory put there.
			dataModel.FlowMeterCalibrationInfoData.Clear();
			dataModel.FlowMeterCalibrationInfoData.AddRange(
				CalibrationInfoData
				.SelectMany(grp => grp.CalibrationInfoData)
				.Select(si => si.ToModel()));

			// F4 is the standard .NET fixed-point format with four decimals, so a value of 1.5 is
			// shown as 1.5000.
			dataModel.FlowOffsetValue.TrySetFormat("F4");
			dataModel.FlowSlopeValue.TrySetFormat("F4");
			dataModel.FlowVerificationOffsetFValue.TrySetFormat("F4");
			dataModel.FlowVerificationSlopeFValue.TrySetFormat("F4");
			dataModel.TemperatureCalibrationOffsetT1Value.TrySetFormat("F4");
			dataModel.TemperatureCalibrationSlopeT1Value.TrySetFormat("F4");
			dataModel.TemperatureVerificationOffsetT1Value.TrySetFormat("F4");
			dataModel.TemperatureVerificationOffsetT2Value.TrySetFormat("F4");
			dataModel.TemperatureVerificationSlopeT1Value.TrySetFormat("F4");
			dataModel.TemperatureVerificationSlopeT2Value.TrySetFormat("F4");
		
			// The base save runs last, after the certificate model has been fully updated.
			base.Save();
		}

		/// <summary>
		/// The view model is valid only when the base is valid and every group is valid. With no
		/// groups, All returns true.
		/// </summary>
		public override bool IsValid => base.IsValid && CalibrationInfoData.All(i => i.IsValid);

		public NamedList<GroupedRowCalibrationInfoBaseVM> CalibrationInfoData { get; }
		/// <summary>
		/// Each setter returns early on an equal value, including null to null, so PropertyChanged
		/// is raised only on a real change.
		/// </summary>
		public decimal? FlowSlopeValue { get => _flowSlopeValue; set { if (_flowSlopeValue == value) return; _flowSlopeValue = value; RaisePropertyChanged(nameof(FlowSlopeValue)); } }
		public decimal? FlowOffsetValue { get => _flowOffsetValue; set { if (_flowOffsetValue == value) return; _flowOffsetValue = value; RaisePropertyChanged(nameof(FlowOffsetValue)); } }
		public decimal? FlowVerificationSlopeFValue { get => _flowVerificationSlopeFValue; set { if (_flowVerificationSlopeFValue == value) return; _flowVerificationSlopeFValue = value; RaisePropertyChanged(nameof(FlowVerificationSlopeFValue)); } }
		public decimal? FlowVerificationOffsetFValue { get => _flowVerificationOffsetFValue; set { if (_flowVerificationOffsetFValue == value) return; _flowVerificationOffsetFValue = value; RaisePropertyChanged(nameof(FlowVerificationOffsetFValue)); } }
		public decimal? TemperatureCalibrationSlopeT1Value { get => _temperatureCalibrationSlopeT1Value; set { if (_temperatureCalibrationSlopeT1Value == value) return; _temperatureCalibrationSlopeT1Value = value; RaisePropertyChanged(nameof(TemperatureCalibrationSlopeT1Value)); } }
		public decimal? TemperatureCalibrationOffsetT1Value { get => _temperatureCalibrationOffsetT1Value; set { if (_temperatureCalibrationOffsetT1Value == value) return; _temperatureCalibrationOffsetT1Value = value; RaisePropertyChanged(nameof(TemperatureCalibrationOffsetT1Value)); } }
		public decimal? TemperatureVerificationSlopeT1Value { get => _temperatureVerificationSlopeT1Value; set { if (_temperatureVerificationSlopeT1Value == value) return; _temperatureVerificationSlopeT1Value = value; RaisePropertyChanged(nameof(TemperatureVerificationSlopeT1Value)); } }
		public decimal? TemperatureVerificationSlopeT2Value { get => _temperatureVerificationSlopeT2Value; set { if (_temperatureVerificationSlopeT2Value == value) return; _temperatureVerificationSlopeT2Value = value; RaisePropertyChanged(nameof(TemperatureVerificationSlopeT2Value)); } }
		public decimal? TemperatureVerificationOffsetT1Value { get => _temperatureVerificationOffsetT1Value; set { if (_temperatureVerificationOffsetT1Value == value) return; _temperatureVerificationOffsetT1Value = value; RaisePropertyChanged(nameof(TemperatureVerificationOffsetT1Value)); } }
		public decimal? TemperatureVerificationOffsetT2Value { get => _temperatureVerificationOffsetT2Value; set { if (_temperatureVerificationOffsetT2Value == value) return; _temperatureVerificationOffsetT2Value = value; RaisePropertyChanged(nameof(TemperatureVerificationOffsetT2Value)); } }

		private decimal? _flowSlopeValue;
		private decimal? _flowOffsetValue;
		private decimal? _flowVerificationSlopeFValue;
		private decimal? _flowVerificationOffsetFValue;
		private decimal? _temperatureCalibrationSlopeT1Value;
		private decimal? _temperatureCalibrationOffsetT1Value;
		private decimal? _temperatureVerificationSlopeT1Value;
		private decimal? _temperatureVerificationSlopeT2Value;
		private decimal? _temperatureVerificationOffsetT1Value;
		private decimal? _temperatureVerificationOffsetT2Value;
		/// <summary>
		/// These dependencies are set once in the constructor, which throws ArgumentNullException
		/// if any of them is null.
		/// </summary>
		private readonly IScreenChildFactory _screenChildFactory;
		private readonly ITypeMapper _mapper;
		private readonly ICertificateDataFactory _certificateDataFactory;
	}
}

/*
 * Drives one device model's calibration tab in the certificate workflow. The tab shows only for
 * factory maintenance when the settings list at least one calibration test. InitializeViewModel
 * builds grouped rows of calibration info, either from calibration data saved on a resumed
 * certificate or from the tests configured in settings, and then initializes each group. Save
 * copies this view model's values onto a new calibration data object, rebuilds its rows from the
 * groups, sets report formats and then calls the base save. Validity and messages both combine the
 * base view model with every row group.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Logging;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.Helpers;
using NorreRo.PPM.LookupFiles;
using NorreRo.PPM.ViewModels.Calibration.CalibrationInfo;
using NorreRo.PPM.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.CalibrationData;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.TypeMapping;

#endregion

namespace NorreRo.PPM.ViewModels.Calibration {
	/// <summary>
	///     VM For Beckman Coulter 4000TOCe calibration tab
	/// </summary>
	public class Calibration_4000TOCeVM : BaseVM<IPPMCertificate> {
		/// <summary>
		/// Used in both directions: it loads saved calibration data into this view model, and Save
		/// uses it to copy this view model into a new data object.
		/// </summary>
		private readonly ITypeMapper _mapper;
		private readonly ICertificateDataFactory _certificateDataFactory;
		/// <summary>
		/// Creates each calibration row view model and the group view models that hold rows sharing
		/// a Section.
		/// </summary>
		private readonly IScreenChildFactory _screenChildFactory;

		public Calibration_4000TOCeVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation,
			ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper,
			ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory)
			: base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider) {
			CalibrationInfoData = new NamedList<GroupedRowCalibrationInfoBaseVM>();
			_mapper = mapper;
			_certificateDataFactory = certificateDataFactory;
			_screenChildFactory = screenChildFactory;

			//register for the need to do first level check when move next button is clicked
			OnMovingNext += () => CurrentCertificate.Specification.VerifyChanges(this);

			Header = new TOCHeaderVM(this, ScreenName);
			Footer = new FooterVM(this);
		}

		/// <summary>
		/// The null-conditional call yields null when no settings exist, and comparing with true
		/// turns that null into false. A model type whose test lists are all empty also gives
		/// false, because Any runs over the flattened tests.
		/// </summary>
		public override bool ShouldDisplay() {
			return CurrentCertificate.Customer.MaintenanceType == MaintenanceType.Factory
			       && (PPMSettings.GetCalibrationTests(SettingName.CalibrationData, SettingType.General, CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType)?.SelectMany(t => t.CalibrationTests).Any())
			       == true;
		}

		public override void InitializeViewModel() {
			base.InitializeViewModel();

			// The cast gives null when the certificate holds no calibration or a different
			// calibration type. In that case the configured tests are used instead of saved data.
			var calData = CurrentCertificate.Calibration as CalibrationData_4000TOCe;
			// Resumed path: the mapper first fills the scalar properties from the saved data. Each
			// saved row is then wrapped in a row view model and the rows are grouped by Section. A
			// null row list produces no groups rather than failing.
			if (CurrentCertificate.IsResumed && calData != null) {
				_mapper.Map(calData, this);
				CalibrationInfoData.AddRange((calData.CalibrationInfoData?
					.Select(si => _mapper.Map<CalibrationInfoBase, CalibrationInfoBaseVM>(
						si,
						_screenChildFactory.CreateCalibrationInfo(this, si, SettingName.CalibrationData)))
				                             ?? Enumerable.Empty<CalibrationInfoBaseVM>())
				                             .GroupBy(grp => grp.Section)
				                             .Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)));
			}
			// This condition is the exact complement of the one above, so only one of the two
			// sources fills the list. Each configured test gets its model type's Section, and
			// missing settings leave the list empty.
			if (!CurrentCertificate.IsResumed || calData == null)
				CalibrationInfoData.AddRange(
					(PPMSettings.GetCalibrationTests(SettingName.CalibrationData, SettingType.General, CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType)
					 ?? Enumerable.Empty<CalibrationModelType>())
					           .SelectMany(
						           m => m.CalibrationTests,
						           (m, t) => _mapper.Map<CalibrationTest, CalibrationInfoBaseVM>(t, _screenChildFactory.CreateCalibrationInfo(this, t, m.Section))
					           ).GroupBy(grp => grp.Section)
					           .Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)));

			// Keeps a date loaded from saved data and only defaults to the current time when none
			// was set.
			NextCalibration = NextCalibration ?? DateTime.Now;
			// Groups are initialized only after the list is fully built, so each group already
			// holds its rows.
			foreach (var t in CalibrationInfoData) {
				t.InitializeViewModel();
			}
		}

		#region Parent State Machine Operation Methods

		/// <summary>
		/// Flattens the messages of every row group into one sequence for the parent's state
		/// handling.
		/// </summary>
		public override IEnumerable<Message> GetChildMessages() {
			return CalibrationInfoData.SelectMany(sp => sp.Messages);
		}

		protected override void Save() {
			// A fresh data object is created on every save and then filled from this view model's
			// properties by the mapper.
			var measure4000TOCe = _mapper.Map(this, _certificateDataFactory.CreateCalibrationDataFor_4000TOCe());

			CurrentCertificate.Calibration = measure4000TOCe;
			// Clearing first leaves the list holding only the rows added on the next line,
			// whatever the mapper copied.
			measure4000TOCe.CalibrationInfoData.Clear();
			// Rows are flattened group by group, so the saved order follows the group order and
			// the row order inside each group.
			measure4000TOCe.CalibrationInfoData.AddRange(CalibrationInfoData.SelectMany(t => t.CalibrationInfoData).Select(si => si.ToModel()));

			//Format values for final report generation
			measure4000TOCe.LampHoursRemaining.TrySetFormat("F4");
			// "F4" is the .NET fixed-point pattern with four decimals, so for example 1.5 would
			// print as 1.5000 in the final report.
			measure4000TOCe.TOCCalibrationAdderA1Value.TrySetFormat("F4");
			measure4000TOCe.TOCCalibrationAdderA2Value.TrySetFormat("F4");
			measure4000TOCe.TOCCalibrationMultM1Value.TrySetFormat("F4");
			measure4000TOCe.TOCCalibrationMultM2Value.TrySetFormat("F4");
			measure4000TOCe.TOCVerificationAdderA1Value.TrySetFormat("F4");
			measure4000TOCe.TOCVerificationAdderA2Value.TrySetFormat("F4");
			measure4000TOCe.TOCVerificationMultM1Value.TrySetFormat("F4");
			measure4000TOCe.TOCVerificationMultM2Value.TrySetFormat("F4");

			// Runs last, after the certificate already points at the fully built calibration data.
			base.Save();
		}

		#endregion

		#region Validation Code

		/// <summary>
		/// A single invalid row group makes the whole tab invalid, even when the base checks pass.
		/// </summary>
		public override bool IsValid => base.IsValid && CalibrationInfoData.All(i => i.IsValid);

		#endregion

		#region Getter/Setters

		#region Calibration

		/// <summary>
		/// Created empty in the constructor and filled by InitializeViewModel; the mapper and Save
		/// read it as the source of the row data.
		/// </summary>
		public NamedList<GroupedRowCalibrationInfoBaseVM> CalibrationInfoData { get; }

		#endregion

		/// <summary>
		/// Every value property below follows the same pattern: null means no value yet, and the
		/// setter returns early on an equal value so no change notification is raised.
		/// </summary>
		private decimal? _lampHoursRemaining;

		public decimal? LampHoursRemaining {
			get { return _lampHoursRemaining; }
			set {
				if (_lampHoursRemaining == value)
					return;

				_lampHoursRemaining = value;
				RaisePropertyChanged(nameof(LampHoursRemaining));
			}
		}

		private decimal? _tOCCalibrationMultM1Value;

		public decimal? TOCCalibrationMultM1Value {
			get { return _tOCCalibrationMultM1Value; }
			set {
				if (_tOCCalibrationMultM1Value == value)
					return;

				_tOCCalibrationMultM1Value = value;
				RaisePropertyChanged(nameof(TOCCalibrationMultM1Value));
			}
		}

		private decimal? _tOCCalibrationMultM2Value;

		public decimal? TOCCalibrationMultM2Value {
			get { return _tOCCalibrationMultM2Value; }
			set {
				if (_tOCCalibrationMultM2Value == value)
					return;

				_tOCCalibrationMultM2Value = value;
				RaisePropertyChanged(nameof(TOCCalibrationMultM2Value));
			}
		}

		private decimal? _tOCCalibrationAdderA1Value;

		public decimal? TOCCalibrationAdderA1Value {
			get { return _tOCCalibrationAdderA1Value; }
			set {
				if (_tOCCalibrationAdderA1Value == value)
					return;

				_tOCCalibrationAdderA1Value = value;
				RaisePropertyChanged(nameof(TOCCalibrationAdderA1Value));
			}
		}

		private decimal? _tOCCalibrationAdderA2Value;

		public decimal? TOCCalibrationAdderA2Value {
			get { return _tOCCalibrationAdderA2Value; }
			set {
				if (_tOCCalibrationAdderA2Value == value)
					return;

				_tOCCalibrationAdderA2Value = value;
				RaisePropertyChanged(nameof(TOCCalibrationAdderA2Value));
			}
		}

		private decimal? _tOCVerificationMultM1Value;

		public decimal? TOCVerificationMultM1Value {
			get { return _tOCVerificationMultM1Value; }
			set {
				if (_tOCVerificationMultM1Value == value)
					return;

				_tOCVerificationMultM1Value = value;
				RaisePropertyChanged(nameof(TOCVerificationMultM1Value));
			}
		}

		private decimal? _tOCVerificationMultM2Value;

		public decimal? TOCVerificationMultM2Value {
			get { return _tOCVerificationMultM2Value; }
			set {
				if (_tOCVerificationMultM2Value == value)
					return;

				_tOCVerificationMultM2Value = value;
				RaisePropertyChanged(nameof(TOCVerificationMultM2Value));
			}
		}

		private decimal? _tOCVerificationAdderA1Value;

		public decimal? TOCVerificationAdderA1Value {
			get { return _tOCVerificationAdderA1Value; }
			set {
				if (_tOCVerificationAdderA1Value == value)
					return;

				_tOCVerificationAdderA1Value = value;
				RaisePropertyChanged(nameof(TOCVerificationAdderA1Value));
			}
		}

		private decimal? _tOCVerificationAdderA2Value;

		public decimal? TOCVerificationAdderA2Value {
			get { return _tOCVerificationAdderA2Value; }
			set {
				if (_tOCVerificationAdderA2Value == value)
					return;

				_tOCVerificationAdderA2Value = value;
				RaisePropertyChanged(nameof(TOCVerificationAdderA2Value));
			}
		}

		/// <summary>
		/// Holds the overall result, copied to and from the calibration data by the mapper like the
		/// other properties.
		/// </summary>
		private IndicationResult? _testResult;

		public IndicationResult? TestResult {
			get { return _testResult; }
			set {
				if (_testResult == value)
					return;

				_testResult = value;
				RaisePropertyChanged(nameof(TestResult));
			}
		}

		/// <summary>
		/// Left null until InitializeViewModel, which defaults it to the current time if nothing
		/// was loaded.
		/// </summary>
		private DateTime? _nextCalibration;

		public DateTime? NextCalibration {
			get { return _nextCalibration; }
			set {
				if (_nextCalibration == value)
					return;

				_nextCalibration = value;
				RaisePropertyChanged(nameof(NextCalibration));
			}
		}
		#endregion
	}
}

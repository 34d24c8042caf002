using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.LookupFiles;
using NorreRo.PPM.ViewModels.Calibration.CalibrationInfo;
using NorreRo.PPM.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.CalibrationData;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using PRIRONOR.Certificates.PPM.Models.ConductivityTOCTest;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.Certificates.PPM.Specification;
using PRIRONOR.TypeMapping;

namespace NorreRo.PPM.ViewModels.Calibration
{
	/// <summary>
	/// The Conductivity/TOC 450Toc viewmodel.
	/// </summary>
	public class CalibrationConductivity_450TOCVM : BaseVM<IPPMCertificate>
	{
		private readonly IScreenChildFactory _screenChildFactory;
		private readonly ITypeMapper _mapper;
		private readonly ICertificateDataFactory _certificateDataFactory;

		public CalibrationConductivity_450TOCVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName,
										IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, 
										ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory)
			: base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
		{
			CalibrationInfoData = new NamedList<GroupedRowCalibrationInfoBaseVM>();
			_mapper = mapper;
			_certificateDataFactory = certificateDataFactory;
			_screenChildFactory = screenChildFactory;
			// Moving to the next screen first has the certificate specification check this
			// screen's changes.
			OnMovingNext += () => CurrentCertificate.Specification.VerifyChanges(this);
			Header = new HeaderVM(this, ScreenName);
			Footer = new FooterVM(this);
		}

		/// <summary>
		/// Return true, if the viewmodel should be displayed on the Conductivity/TOC screen.
		/// </summary>
		/// <returns>True if the screen should be displayed. Otherwise false.</returns>
		public override bool ShouldDisplay()
		{
			// No maintenance means no calibration, so the screen is hidden before any settings
			// lookup.
			if (CurrentCertificate.Customer.MaintenanceType == MaintenanceType.None)
			{
				return false;
			}

			// The screen is shown only if at least one calibration test is configured for this
			// device model and maintenance type. A null settings result counts as none.
			return PPMSettings.GetCalibrationTests(SettingName.CalibrationConductivity, SettingType.General, CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType)?
				.SelectMany(t => t.CalibrationTests).Any() ?? false;
		}

		#region BASE: METHODS

		public override void InitializeViewModel()
		{
			base.InitializeViewModel();

			var calibrationData = CurrentCertificate.Calibration as CalibrationData_TOC_Full;
			var conductivityTocTestData = calibrationData?.ConductivityTOCTest as ConductivityTOCTest_450TOC;

			// A resumed certificate rebuilds the screen from the stored test data, including rows
			// whose settings may since have changed. Otherwise, or when no 450TOC test was stored,
			// the rows come fresh from the settings for this model and maintenance type.
			if (CurrentCertificate.IsResumed && conductivityTocTestData != null)
			{
				_mapper.Map(conductivityTocTestData, this);

				// A missing stored list yields no rows rather than failing. Rows are regrouped by
				// their Section, and every stored row is created under the conductivity setting
				// name.
				CalibrationInfoData.AddRange((conductivityTocTestData.ConductivityCalibrationInfoData?
					.Select(si => _mapper.Map<CalibrationInfoBase, CalibrationInfoBaseVM>(si, _screenChildFactory.CreateCalibrationInfo(this, si, SettingName.CalibrationConductivity)))
					?? Enumerable.Empty<CalibrationInfoBaseVM>())
					.GroupBy(grp => grp.Section)
					.Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)));
			}
			else
			{
				// When no tests are configured, the screen starts with no rows. Each test's row
				// takes its section from the model entry that lists it, and rows sharing a section
				// end up in one group.
				CalibrationInfoData.AddRange((PPMSettings.GetCalibrationTests(SettingName.CalibrationConductivity, SettingType.General, CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType)
					?? Enumerable.Empty<CalibrationModelType>())
					.SelectMany(m => m.CalibrationTests, (m, t) => _mapper.Map<CalibrationTest, CalibrationInfoBaseVM>(t, _screenChildFactory.CreateCalibrationInfo(this, t, m.Section)))
					.GroupBy(grp => grp.Section)
					.Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)));
			}

			// A screen with no stored date starts at the current date and time. A resumed date is
			// kept as is.
			NextCalibration = NextCalibration ?? DateTime.Now;

			// Children are initialized only after the whole list is built and the properties are
			// mapped, so they see the final state of this viewmodel.
			foreach (var calibrationInfoBase in CalibrationInfoData)
			{
				calibrationInfoBase.InitializeViewModel();
			}
		}

		/// <summary>
		/// Gets the child messages.
		/// </summary>
		/// <returns>The list of child validation messages.</returns>
		public override IEnumerable<Message> GetChildMessages()
		{
			// The messages of all child groups are flattened into one sequence, so an empty list
			// yields no messages.
			return CalibrationInfoData
				.SelectMany(sp => sp.Messages);
		}

		/// <summary>
		/// Actions the changeable.
		/// </summary>
		protected override void Save()
		{
			// An existing full TOC calibration is reused so other screens' data on it is kept. A
			// new one is created only when the certificate has none or holds a different
			// calibration type.
			var calibrationData = (CurrentCertificate.Calibration as CalibrationData_TOC_Full) ?? _certificateDataFactory.CreateCalibrationDataFor_TocFull();
			CurrentCertificate.Calibration = calibrationData;

			// A new test object is mapped from this viewmodel on every save and replaces the
			// earlier one. Only values held on this screen survive, and nothing is merged with the
			// previously stored test.
			var conductivityTocTestData = _mapper.Map(this, _certificateDataFactory.CreateConductivityTocTestFor_450Toc());
			calibrationData.ConductivityTOCTest = conductivityTocTestData;

			// The fresh test object may already carry entries, so the list is emptied before the
			// rows are added. Without this the saved certificate could hold duplicate calibration
			// info rows.
			conductivityTocTestData.ConductivityCalibrationInfoData.Clear();
			conductivityTocTestData.ConductivityCalibrationInfoData.AddRange(
				CalibrationInfoData.SelectMany(grp => grp.CalibrationInfoData)
				.Select(si => si.ToModel())
			);

			// Each saved value gets the standard numeric format "F4", four decimal places, so 12.5
			// is shown as "12.5000" and 0.12345 as "0.1235". Null values are skipped because there
			// is nothing to format.
			if (conductivityTocTestData.LampHoursRemaining != null) conductivityTocTestData.LampHoursRemaining.Format = "F4";
			if (conductivityTocTestData.ConductivityCalibrationAdderC1Value != null) conductivityTocTestData.ConductivityCalibrationAdderC1Value.Format = "F4";
			if (conductivityTocTestData.ConductivityCalibrationMultC1Value != null) conductivityTocTestData.ConductivityCalibrationMultC1Value.Format = "F4";
			if (conductivityTocTestData.ConductivityVerificationAdderC1Value != null) conductivityTocTestData.ConductivityVerificationAdderC1Value.Format = "F4";
			if (conductivityTocTestData.ConductivityVerificationAdderC2Value != null) conductivityTocTestData.ConductivityVerificationAdderC2Value.Format = "F4";
			if (conductivityTocTestData.ConductivityVerificationMultC1Value != null) conductivityTocTestData.ConductivityVerificationMultC1Value.Format = "F4";
			if (conductivityTocTestData.ConductivityVerificationMultC2Value != null) conductivityTocTestData.ConductivityVerificationMultC2Value.Format = "F4";
			if (conductivityTocTestData.TOCCalibrationAdderA1Value != null) conductivityTocTestData.TOCCalibrationAdderA1Value.Format = "F4";
			if (conductivityTocTestData.TOCCalibrationAdderA2Value != null) conductivityTocTestData.TOCCalibrationAdderA2Value.Format = "F4";
			if (conductivityTocTestData.TOCCalibrationAdderA3Value != null) conductivityTocTestData.TOCCalibrationAdderA3Value.Format = "F4";
			if (conductivityTocTestData.TOCCalibrationMultM1Value != null) conductivityTocTestData.TOCCalibrationMultM1Value.Format = "F4";
			if (conductivityTocTestData.TOCCalibrationMultM2Value != null) conductivityTocTestData.TOCCalibrationMultM2Value.Format = "F4";
			if (conductivityTocTestData.TOCCalibrationMultM3Value != null) conductivityTocTestData.TOCCalibrationMultM3Value.Format = "F4";
			if (conductivityTocTestData.TOCVerificationAdderA1Value != null) conductivityTocTestData.TOCVerificationAdderA1Value.Format = "F4";
			if (conductivityTocTestData.TOCVerificationAdderA2Value != null) conductivityTocTestData.TOCVerificationAdderA2Value.Format = "F4";
			if (conductivityTocTestData.TOCVerificationAdderA3Value != null) conductivityTocTestData.TOCVerificationAdderA3Value.Format = "F4";
			if (conductivityTocTestData.TOCVerificationMultM1Value != null) conductivityTocTestData.TOCVerificationMultM1Value.Format = "F4";
			if (conductivityTocTestData.TOCVerificationMultM2Value != null) conductivityTocTestData.TOCVerificationMultM2Value.Format = "F4";
			if (conductivityTocTestData.TOCVerificationMultM3Value != null) conductivityTocTestData.TOCVerificationMultM3Value.Format = "F4";

			// The base save runs last, after the certificate's calibration and test data are fully
			// populated.
			base.Save();
		}

		#endregion

		#region IsValid

		/// <summary>
		/// Determines whether this instance is valid.
		/// </summary>
		/// <returns>
		///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
		/// </returns>
		public override bool IsValid
		{
			get
			{
				// The base checks run first. Child groups are asked only when those pass, and
				// every group must then be valid.
				if (base.IsValid)
				{
					return CalibrationInfoData.All(i => i.IsValid);
				}

				return false;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// The list is created once in the constructor and only filled afterwards, so bindings to
		/// it stay attached to the same instance.
		/// </summary>
		public NamedList<GroupedRowCalibrationInfoBaseVM> CalibrationInfoData { get; }

		private decimal? _lampHoursRemaining;
		/// <summary>
		/// Gets or sets the Lamp Hours Remaining value.
		/// </summary>
		/// <value>
		/// The Lamp Hours Remaining value.
		/// </value>
		public decimal? LampHoursRemaining
		{
			get { return _lampHoursRemaining; }
			set
			{
				// Equal values return early so bindings are not notified for no change. Nullable
				// decimal equality treats two nulls as equal, and it ignores scale, so 1.0 and
				// 1.00 count as the same and the stored scale stays unchanged.
				if (_lampHoursRemaining == value)
				{
					return;
				}

				_lampHoursRemaining = value;
				RaisePropertyChanged(nameof(LampHoursRemaining));
			}
		}

		private decimal? _conductivityCalibrationMultC1Value;
		/// <summary>
		/// Gets or sets the Conductivity Calibration Mult C1 value.
		/// </summary>
		/// <value>
		/// The Conductivity Calibration M value.
		/// </value>
		public decimal? ConductivityCalibrationMultC1Value
		{
			get { return _conductivityCalibrationMultC1Value; }
			set
			{
				if (_conductivityCalibrationMultC1Value == value)
				{
					return;
				}

				_conductivityCalibrationMultC1Value = value;
				RaisePropertyChanged(nameof(ConductivityCalibrationMultC1Value));
			}
		}

		private decimal? _conductivityCalibrationAdderC1Value;
		/// <summary>
		/// Gets or sets the Conductivity Calibration Adder C1 value.
		/// </summary>
		/// <value>
		/// The Conductivity Calibration Adder C1 value.
		/// </value>
		public decimal? ConductivityCalibrationAdderC1Value
		{
			get { return _conductivityCalibrationAdderC1Value; }
			set
			{
				if (_conductivityCalibrationAdderC1Value == value)
				{
					return;
				}

				_conductivityCalibrationAdderC1Value = value;
				RaisePropertyChanged(nameof(ConductivityCalibrationAdderC1Value));
			}
		}

		private decimal? _conductivityVerificationMultC1Value;
		/// <summary>
		/// Gets or sets the Conductivity Verification Mult C1 value.
		/// </summary>
		/// <value>
		/// The Conductivity Verification Mult C1 value.
		/// </value>
		public decimal? ConductivityVerificationMultC1Value
		{
			get { return _conductivityVerificationMultC1Value; }
			set
			{
				if (_conductivityVerificationMultC1Value == value)
				{
					return;
				}

				_conductivityVerificationMultC1Value = value;
				RaisePropertyChanged(nameof(ConductivityVerificationMultC1Value));
			}
		}

		private decimal? _conductivityVerificationAdderC1Value;
		/// <summary>
		/// Gets or sets the Conductivity Verification Adder C1 value.
		/// </summary>
		/// <value>
		/// The Conductivity Verification Adder C1 value.
		/// </value>
		public decimal? ConductivityVerificationAdderC1Value
		{
			get { return _conductivityVerificationAdderC1Value; }
			set
			{
				if (_conductivityVerificationAdderC1Value == value)
				{
					return;
				}

				_conductivityVerificationAdderC1Value = value;
				RaisePropertyChanged(nameof(ConductivityVerificationAdderC1Value));
			}
		}

		private decimal? _conductivityVerificationMultC2Value;
		/// <summary>
		/// Gets or sets the Conductivity Verification Mult C2 value.
		/// </summary>
		/// <value>
		/// The Conductivity Verification Mult C2 value.
		/// </value>
		public decimal? ConductivityVerificationMultC2Value
		{
			get { return _conductivityVerificationMultC2Value; }
			set
			{
				if (_conductivityVerificationMultC2Value == value)
				{
					return;
				}

				_conductivityVerificationMultC2Value = value;
				RaisePropertyChanged(nameof(ConductivityVerificationMultC2Value));
			}
		}

		private decimal? _conductivityVerificationAdderC2Value;
		/// <summary>
		/// Gets or sets the Conductivity Verification Adder C2 value.
		/// </summary>
		/// <value>
		/// The Conductivity Verification Adder C2 value.
		/// </value>
		public decimal? ConductivityVerificationAdderC2Value
		{
			get { return _conductivityVerificationAdderC2Value; }
			set
			{
				if (_conductivityVerificationAdderC2Value == value)
				{
					return;
				}

				_conductivityVerificationAdderC2Value = value;
				RaisePropertyChanged(nameof(ConductivityVerificationAdderC2Value));
			}
		}

		private decimal? _tOCCalibrationMultM1Value;
		/// <summary>
		/// Gets or sets the TOC Calibration Mult M1 value.
		/// </summary>
		/// <value>
		/// The TOC Calibration Mult M1 value.
		/// </value>
		public decimal? TOCCalibrationMultM1Value
		{
			get { return _tOCCalibrationMultM1Value; }
			set
			{
				if (_tOCCalibrationMultM1Value == value)
				{
					return;
				}

				_tOCCalibrationMultM1Value = value;
				RaisePropertyChanged(nameof(TOCCalibrationMultM1Value));
			}
		}

		private decimal? _tOCCalibrationMultM2Value;
		/// <summary>
		/// Gets or sets the TOC Calibration Mult M2 value.
		/// </summary>
		/// <value>
		/// The TOC Calibration Mult M2 value.
		/// </value>
		public decimal? TOCCalibrationMultM2Value
		{
			get { return _tOCCalibrationMultM2Value; }
			set
			{
				if (_tOCCalibrationMultM2Value == value)
				{
					return;
				}

				_tOCCalibrationMultM2Value = value;
				RaisePropertyChanged(nameof(TOCCalibrationMultM2Value));
			}
		}

		private decimal? _tOCCalibrationMultM3Value;
		/// <summary>
		/// Gets or sets the TOC Calibration Mult M3 value.
		/// </summary>
		/// <value>
		/// The TOC Calibration Mult M3 value.
		/// </value>
		public decimal? TOCCalibrationMultM3Value
		{
			get { return _tOCCalibrationMultM3Value; }
			set
			{
				if (_tOCCalibrationMultM3Value == value)
				{
					return;
				}

				_tOCCalibrationMultM3Value = value;
				RaisePropertyChanged(nameof(TOCCalibrationMultM3Value));
			}
		}


		private decimal? _tOCCalibrationAdderA1Value;
		/// <summary>
		/// Gets or sets the TOC Calibration Adder A1 value.
		/// </summary>
		/// <value>
		/// The TOC Calibration Adder A1 value.
		/// </value>
		public decimal? TOCCalibrationAdderA1Value
		{
			get { return _tOCCalibrationAdderA1Value; }
			set
			{
				if (_tOCCalibrationAdderA1Value == value)
				{
					return;
				}

				_tOCCalibrationAdderA1Value = value;
				RaisePropertyChanged(nameof(TOCCalibrationAdderA1Value));
			}
		}

		private decimal? _tOCCalibrationAdderA2Value;
		/// <summary>
		/// Gets or sets the TOC Calibration Adder A2 value.
		/// </summary>
		/// <value>
		/// The TOC Calibration Adder A2 value.
		/// </value>
		public decimal? TOCCalibrationAdderA2Value
		{
			get { return _tOCCalibrationAdderA2Value; }
			set
			{
				if (_tOCCalibrationAdderA2Value == value)
				{
					return;
				}

				_tOCCalibrationAdderA2Value = value;
				RaisePropertyChanged(nameof(TOCCalibrationAdderA2Value));
			}
		}

		private decimal? _tOCCalibrationAdderA3Value;
		/// <summary>
		/// Gets or sets the TOC Calibration Adder A3 value.
		/// </summary>
		/// <value>
		/// The TOC Calibration Adder A3 value.
		/// </value>
		public decimal? TOCCalibrationAdderA3Value
		{
			get { return _tOCCalibrationAdderA3Value; }
			set
			{
				if (_tOCCalibrationAdderA3Value == value)
				{
					return;
				}

				_tOCCalibrationAdderA3Value = value;
				RaisePropertyChanged(nameof(TOCCalibrationAdderA3Value));
			}
		}		

		private decimal? _tOCVerificationMultM1Value;
		/// <summary>
		/// Gets or sets the TOC Verification Mult M1 value.
		/// </summary>
		/// <value>
		/// The TOC Verification Mult M1 value.
		/// </value>
		public decimal? TOCVerificationMultM1Value
		{
			get { return _tOCVerificationMultM1Value; }
			set
			{
				if (_tOCVerificationMultM1Value == value)
				{
					return;
				}

				_tOCVerificationMultM1Value = value;
				RaisePropertyChanged(nameof(TOCVerificationMultM1Value));
			}
		}

		private decimal? _tOCVerificationMultM2Value;
		/// <summary>
		/// Gets or sets the TOC Verification Mult M2 value.
		/// </summary>
		/// <value>
		/// The TOC Verification Mult M2 value.
		/// </value>
		public decimal? TOCVerificationMultM2Value
		{
			get { return _tOCVerificationMultM2Value; }
			set
			{
				if (_tOCVerificationMultM2Value == value)
				{
					return;
				}

				_tOCVerificationMultM2Value = value;
				RaisePropertyChanged(nameof(TOCVerificationMultM2Value));
			}
		}

		private decimal? _tOCVerificationMultM3Value;
		/// <summary>
		/// Gets or sets the TOC Verification Mult M3 value.
		/// </summary>
		/// <value>
		/// The TOC Verification Mult M3 value.
		/// </value>
		public decimal? TOCVerificationMultM3Value
		{
			get { return _tOCVerificationMultM3Value; }
			set
			{
				if (_tOCVerificationMultM3Value == value)
				{
					return;
				}

				_tOCVerificationMultM3Value = value;
				RaisePropertyChanged(nameof(TOCVerificationMultM3Value));
			}
		}	

		private decimal? _tOCVerificationAdderA1Value;
		/// <summary>
		/// Gets or sets the TOC TOC Verification Adder A1 value.
		/// </summary>
		/// <value>
		/// The TOC TOC Verification Adder A1 value.
		/// </value>
		public decimal? TOCVerificationAdderA1Value
		{
			get { return _tOCVerificationAdderA1Value; }
			set
			{
				if (_tOCVerificationAdderA1Value == value)
				{
					return;
				}

				_tOCVerificationAdderA1Value = value;
				RaisePropertyChanged(nameof(TOCVerificationAdderA1Value));
			}
		}

		private decimal? _tOCVerificationAdderA2Value;
		/// <summary>
		/// Gets or sets the TOC Verification Adder A2 value.
		/// </summary>
		/// <value>
		/// The TOC Verification Adder A2 value.
		/// </value>
		public decimal? TOCVerificationAdderA2Value
		{
			get { return _tOCVerificationAdderA2Value; }
			set
			{
				if (_tOCVerificationAdderA2Value == value)
				{
					return;
				}

				_tOCVerificationAdderA2Value = value;
				RaisePropertyChanged(nameof(TOCVerificationAdderA2Value));
			}
		}

		private decimal? _tOCVerificationAdderA3Value;
		/// <summary>
		/// Gets or sets the TOC Verification Adder A3 value.
		/// </summary>
		/// <value>
		/// The TOC Verification Adder A3 value.
		/// </value>
		public decimal? TOCVerificationAdderA3Value
		{
			get { return _tOCVerificationAdderA3Value; }
			set
			{
				if (_tOCVerificationAdderA3Value == value)
				{
					return;
				}

				_tOCVerificationAdderA3Value = value;
				RaisePropertyChanged(nameof(TOCVerificationAdderA3Value));
			}
		}

		private IndicationResult _testResult;
		/// <summary>
		/// Gets or sets the result of the test
		/// </summary>
		/// <value>
		/// The result value.
		/// </value>
		public IndicationResult TestResult
		{
			get { return _testResult; }
			set
			{
				// Setting the same result again is ignored to avoid a redundant change
				// notification.
				if (_testResult == value)
				{
					return;
				}

				_testResult = value;
				RaisePropertyChanged(nameof(TestResult));
			}
		}

		private DateTime? _nextCalibration;
		/// <summary>
		/// Gets or sets the Next Calibration value.
		/// </summary>
		/// <value>
		/// The Next Calibration value.
		/// </value>
		public DateTime? NextCalibration
		{
			get { return _nextCalibration; }
			set
			{
				// Two null dates compare equal, so clearing an already empty date raises no
				// notification.
				if (_nextCalibration == value)
				{
					return;
				}

				_nextCalibration = value;
				RaisePropertyChanged(nameof(NextCalibration));
			}
		}

		#endregion
	}
}

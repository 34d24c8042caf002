using System.Collections.Generic;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM;
using NorreRo.PPM.LookupFiles;
using NorreRo.PPM.ViewModels.Calibration;
using NorreRo.PPM.ViewModels.Calibration.CalibrationInfo;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.Certificates.PPM.Models.CalibrationData;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using NorreRo.PPM.ViewModels.Factories;

namespace NorreRo.PPM.ViewModels.Calibration
{
	/// <summary>
	/// Validator class for the CalibrationFlowMeter_6000TOCiVM
	/// </summary>
	public class CalibrationFlowMeter_6000TOCiVMValidator : MiraCalBaseValidator<CalibrationFlowMeter_6000TOCiVM>
	{
		/// <summary>
		/// Validator class for the CalibrationFlowMeter_6000TOCiVM
		/// </summary>
		public CalibrationFlowMeter_6000TOCiVMValidator()
		{

		}
	}


	public class CalibrationSkipVM : BaseVM<IPPMCertificate>
	{
		private readonly ITypeMapper _mapper;
		private readonly ICertificateDataFactory _certificateDataFactory;
		private readonly IScreenChildFactory _screenChildFactory;

		/// <summary>
		/// constructor - all services injected
		/// </summary>
		public CalibrationSkipVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory)
		: base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
		{
			_mapper = mapper;
			_certificateDataFactory = certificateDataFactory;
			_screenChildFactory = screenChildFactory;
		}

		/// <summary>
		/// This view model does not display anything therefore
		/// its ShouldDisplay method always returns false
		/// </summary>
		/// <returns></returns>
		public override bool ShouldDisplay()
		{
			// Always false, so navigation never shows this view model.
			return false;
		}

	}

	public class Calibration_2300NAVM : BaseVM<IPPMCertificate>
	{
		private readonly ITypeMapper _mapper;
		private readonly ICertificateDataFactory _certificateDataFactory;
		private readonly IScreenChildFactory _screenChildFactory;

		/// <summary>
		/// constructor - all services injected
		/// </summary>
		public Calibration_2300NAVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory)
		: base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
		{
			// Created in the constructor and never reassigned, because the property is get-only.
			// InitializeViewModel only appends to this list.
			CalibrationInfoData = new NamedList<GroupedRowCalibrationInfoBaseVM>();
			_mapper = mapper;
			_certificateDataFactory = certificateDataFactory;
			_screenChildFactory = screenChildFactory;

			OnMovingNext += () =>
			{
				// Runs on every move to the next screen, so changes to this certificate's
				// specification are checked before navigation goes on.
				CurrentCertificate.Specification.VerifyChanges(this);
			};

			Header = new HeaderVM(this, ScreenName);
			Footer = new FooterVM(this);
		}

		/// <summary>
		/// Override for defining if this view model should be displayed at runtime
		/// </summary>
		/// <returns></returns>
		public override bool ShouldDisplay()
		{
			// read data from the PPMSettings.xml
			var calibrationModelTypes = PPMSettings.GetCalibrationTests(SettingName.CalibrationData, SettingType.General, CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType);
			// No settings for this model and maintenance type means no calibration step.
			if (calibrationModelTypes == null)
			{
				return false;
			}
			// A model type that is present but has no tests still hides the screen. Only at least
			// one test shows it.
			return calibrationModelTypes.SelectMany(t => t.CalibrationTests).Any();
		}

		/// <summary>
		/// Override for creation of the needed ValidatingProperties
		/// It is called during the DoInitializeViewModel
		/// </summary>
		public override void InitializeViewModel()
		{
			base.InitializeViewModel();

			if (CurrentCertificate.IsResumed && CurrentCertificate.Calibration is CalibrationData_2300NA calibration)
			{
				// when report is resumed, do not reload from PPMSettings.xml once it would overwrite data
				CalibrationInfoData.AddRange((calibration.CalibrationInfoData
				                                    ?.Select(si => _mapper.Map<CalibrationInfoBase, CalibrationInfoBaseVM>(si, _screenChildFactory.CreateCalibrationInfo(this, si, SettingName.CalibrationData)))
				                                    ?? Enumerable.Empty<CalibrationInfoBaseVM>())
				                                    .GroupBy(grp => grp.Section)
				                                    .Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)));
			}

			// Runs only when the resumed branch above did not, so the list is filled from exactly
			// one source. A resumed report whose saved calibration is not CalibrationData_2300NA
			// still loads the tests from settings.
			if (!(CurrentCertificate.IsResumed && CurrentCertificate.Calibration is CalibrationData_2300NA))
			{
				// read data from the PPMSettings.xml
				var calibrationModelTypes = PPMSettings.GetCalibrationTests(SettingName.CalibrationData, SettingType.General, CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType);
				// When the settings return null, the fallback groups an empty sequence, so nothing
				// is added. Each test is mapped with the Section of its model type, and rows with
				// the same Section are then grouped into one group.
				CalibrationInfoData.AddRange(calibrationModelTypes?.SelectMany(m => m.CalibrationTests, (m, t) => _mapper.Map<CalibrationTest, CalibrationInfoBaseVM>(t, _screenChildFactory.CreateCalibrationInfo(this, t, m.Section)))
				                                                   .GroupBy(grp => grp.Section)
				                                                   .Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp))
				                             ?? Enumerable.Empty<CalibrationInfoBaseVM>()
				                                          .GroupBy(grp => grp.Section)
				                                          .Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)));
			}

			// call to InitializeViewModel on each entity from CalibrationInfoData
			// this is needed mainly for all ValidatingProperties initializations (creates Messages)
			foreach (var calibrationInfo in CalibrationInfoData)
			{
				// Must run after the list is filled by either branch. Each row sets up its
				// ValidatingProperties and Messages here, which GetChildMessages and IsValid read
				// later.
				calibrationInfo.InitializeViewModel();
			}
		}


		/// <summary>
		/// Override for GetChildMessages - the tab errors of this ViewModel are collected
		/// from messages of all entities in CalibrationInfoData
		/// (see <see cref="BaseValidatingViewModel.Messages"/> property)
		/// </summary>
		/// <returns></returns>
		public override IEnumerable<Message> GetChildMessages()
		{
			// The tab errors are only as complete as the rows initialized in InitializeViewModel.
			return CalibrationInfoData.SelectMany(sp => sp.Messages);
		}

		/// <summary>
		/// Override the save method to update <see cref="IPPMCertificate"/>
		/// </summary>
		protected override void Save()
		{
			// Mapped onto a fresh instance from the factory each time, so data saved earlier is
			// replaced rather than merged.
			CalibrationData_2300NA vm = _mapper.Map<Calibration_2300NAVM, CalibrationData_2300NA>(this, _certificateDataFactory.CreateCalibrationDataFor_2300Na());
			// The certificate is given the new object before its rows are filled. The rows are
			// added to that same instance, so the certificate ends up with them.
			CurrentCertificate.Calibration = vm;
			// Clear the rows the mapper placed on the new calibration data, then refill them from
			// the grouped view models. Otherwise rows could end up on the certificate twice.
			vm.CalibrationInfoData.Clear();
			// Flattens the groups back into one list of models, so the section grouping is not
			// kept in the saved data.
			vm.CalibrationInfoData.AddRange(CalibrationInfoData.SelectMany(t => t.CalibrationInfoData).Select(si => si.ToModel()));
			base.Save();
		}

		#region overriden ViewModel infrastructure components

		/// <summary>
		/// Overriden for child data validation
		/// </summary>
		public override bool IsValid
		{
			get
			{
				// validate entities from CalibrationInfoData when the parent is valid (when all ValidatingProperties are valid)
				return base.IsValid && CalibrationInfoData.All(i => i.IsValid);
			}
		}
		#endregion
		public NamedList<GroupedRowCalibrationInfoBaseVM> CalibrationInfoData { get; }

	}


	/// <summary>
	/// Validator class for the Calibration_2300NAVM
	/// </summary>
	public class Calibration_2300NAVMValidator : MiraCalBaseValidator<Calibration_2300NAVM>
	{
		/// <summary>
		/// Validator class for the Calibration_2300NAVM
		/// </summary>
		public Calibration_2300NAVMValidator()
		{

		}
	}
}

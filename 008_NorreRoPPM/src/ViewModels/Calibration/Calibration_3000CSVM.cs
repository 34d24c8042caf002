/*
 * Serves as the view model for the 3000CS calibration screen of a certificate. It fills a list of
 * calibration rows, grouped by section, in one of two ways: on a resumed certificate whose stored
 * calibration is 3000CS data, it copies those stored rows; otherwise it builds the rows from the
 * tests configured for the device model and maintenance type. Save maps the screen back into new
 * calibration data and copies each group's rows into it. Until InitializeViewModel runs, the row
 * list is empty, so IsValid, GetChildMessages and Save all work on an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using FluentValidation;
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
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.TypeMapping;

namespace NorreRo.PPM.ViewModels.Calibration
{
    public class Calibration_3000CSVM : BaseVM<IPPMCertificate>
    {
        private readonly ITypeMapper _mapper;
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IScreenChildFactory _screenChildFactory;

        public Calibration_3000CSVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, 
            ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
        {
            CalibrationInfoData = new NamedList<GroupedRowCalibrationInfoBaseVM>();
            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;

            // Each forward navigation asks the certificate's specification to check this screen
            // for changes.
            OnMovingNext += delegate
            {
                CurrentCertificate.Specification.VerifyChanges(this);
            };

            Header = new HeaderVM(this, ScreenName);
            Footer = new FooterVM(this);
        }


        public override bool ShouldDisplay()
        {
            // A missing setting hides the screen. Otherwise the screen shows only if at least one
            // configured model type has a test, so model types with empty test lists count as
            // nothing.
            var models = PPMSettings.GetCalibrationTests(SettingName.CalibrationData, SettingType.General, CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType);

            if (models == null)
                return false;

            return models.SelectMany(t => t.CalibrationTests).Any();
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            var calibrationData = CurrentCertificate.Calibration as CalibrationData_3000CS;
            if (CurrentCertificate.IsResumed && calibrationData != null)
            {
                // Copies this screen's own properties from the stored data first. Each stored info
                // is then mapped onto a child created by the factory, and a null stored list
                // produces no rows.
                _mapper.Map(calibrationData, this);
                CalibrationInfoData.AddRange(
                    (calibrationData.CalibrationInfoData?.Select(si => _mapper.Map<CalibrationInfoBase, CalibrationInfoBaseVM>(si, _screenChildFactory.CreateCalibrationInfo(this, si, SettingName.CalibrationData)))
                    ?? Enumerable.Empty<CalibrationInfoBaseVM>())
                    .GroupBy(grp => grp.Section)
                    .Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp))
                );
            }

            // Runs when the certificate is new, or when it was resumed but its stored calibration
            // is not a CalibrationData_3000CS. In both cases the rows are rebuilt from the model's
            // configured tests, so exactly one of the two branches fills the list.
            if (!CurrentCertificate.IsResumed || (calibrationData == null))
            {
                // Each configured test becomes a row created with its owning model type's Section.
                // Grouping then uses the row's own Section, so tests t1 and t2 in "A" and t3 in
                // "B" give two groups: A with two rows and B with one.
                CalibrationInfoData.AddRange(
                    (PPMSettings.GetCalibrationTests(SettingName.CalibrationData, SettingType.General, CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType)
                        ?? Enumerable.Empty<CalibrationModelType>())
                        .SelectMany(m => m.CalibrationTests, (m, t) => _mapper.Map<CalibrationTest, CalibrationInfoBaseVM>(t, _screenChildFactory.CreateCalibrationInfo(this, t, m.Section)))
                        .GroupBy(grp => grp.Section)
                        .Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp))
                );
            }

            // Groups from either branch go through the same initialization.
            foreach (var siVm in CalibrationInfoData)
            {
                siVm.InitializeViewModel();
            }
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Flattens the messages of every group into one sequence for the base class.
            return CalibrationInfoData.SelectMany(sp => sp.Messages);
        }

        protected override void Save()
        {
            // The new data object is assigned to the certificate before its rows are filled.
            // Because it is the same object, the rows added below end up on the certificate.
            var td = _mapper.Map(this, _certificateDataFactory.CreateCalibrationDataFor_3000Cs());

            CurrentCertificate.Calibration = td;

            // Clearing drops any rows the mapping may have copied, so the saved rows come only
            // from the groups' ToModel results and are not duplicated.
            td.CalibrationInfoData.Clear();
            td.CalibrationInfoData.AddRange(CalibrationInfoData.SelectMany(t => t.CalibrationInfoData).Select(si => si.ToModel()));

            // Base saving runs only after the certificate holds the complete calibration data.
            base.Save();
        }

        public override bool IsValid
        {
            // With no groups, the group check passes and only the base rules decide.
            get { return base.IsValid && CalibrationInfoData.All(i => i.IsValid); }
        }

        public NamedList<GroupedRowCalibrationInfoBaseVM> CalibrationInfoData { get; }
    }

    /// <summary>
    /// Declares no rules of its own, so any validation comes from the base validator.
    /// </summary>
    public class Calibration_3000CSVMValidator : MiraCalBaseValidator<Calibration_3000CSVM>
    {
        public Calibration_3000CSVMValidator()
        {
        }
    }
}

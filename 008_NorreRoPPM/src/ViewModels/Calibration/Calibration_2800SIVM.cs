/*
 * View model for a calibration screen that builds grouped rows of calibration info, either from
 * the certificate's saved calibration data on resume or from calibration tests configured for the
 * device model and maintenance type. After building, it initializes each group and then derives
 * messages and validity from the groups. Save maps the screen into a new calibration data object
 * on the certificate, then replaces its rows with the converted rows of every group. Moving to the
 * next screen runs the specification's change check.
 */
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.LookupFiles;
using NorreRo.PPM.ViewModels.Calibration.CalibrationInfo;
using NorreRo.PPM.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.TypeMapping;
using System.Collections.Generic;
using System.Linq;
using CalibrationData_2800SI = PRIRONOR.Certificates.PPM.Models.CalibrationData.CalibrationData_2800SI;

namespace NorreRo.PPM.ViewModels.Calibration
{
    public class Calibration_2800SIVM : BaseVM<IPPMCertificate>
    {
        private readonly ITypeMapper _mapper;
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IScreenChildFactory _screenChildFactory;

        public Calibration_2800SIVM(
            IPPMCertificate certificate,
            IProxy proxy,
            ICertificateNavigation navigation,
            ILanguageInstance language,
            string screenName,
            IDateTimeFormatProvider dateTimeFormatProvider,
            ITypeMapper mapper,
            ICertificateDataFactory certificateDataFactory,
            IScreenChildFactory screenChildFactory)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
        {
            CalibrationInfoData = new NamedList<GroupedRowCalibrationInfoBaseVM>();
            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;
            // Runs whenever the user moves forward, so the certificate's specification checks this
            // screen's changes before navigation continues.
            OnMovingNext += () => VerifySpecificationChanges();

            Header = new HeaderVM(this, ScreenName);
            Footer = new FooterVM(this);
        }

        public override bool ShouldDisplay()
        {
            // The screen is hidden when settings return null or when no returned entry holds any
            // calibration test.
            var calibrationModelTypes = PPMSettings.GetCalibrationTests(SettingName.CalibrationData, SettingType.General, CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType);
            if (calibrationModelTypes == null)
                return false;
            return calibrationModelTypes.SelectMany(t => t.CalibrationTests).Any();
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // This is null when Calibration is missing or not the 2800SI type, and the code then
            // falls back to the settings-driven branch below.
            CalibrationData_2800SI data = CurrentCertificate.Calibration as CalibrationData_2800SI;
            if (CurrentCertificate.IsResumed && data != null)
            {
                // Each saved row gets a factory-made view model tagged with
                // SettingName.CalibrationData, is filled by the mapper, and is grouped by Section
                // into one group view model; a null saved list yields no groups.
                CalibrationInfoData.AddRange(
                    from grp in data.CalibrationInfoData?.Select(
                        si => _mapper.Map<CalibrationInfoBase, CalibrationInfoBaseVM>(si, _screenChildFactory.CreateCalibrationInfo(this, si, SettingName.CalibrationData))) ??
                        Enumerable.Empty<CalibrationInfoBaseVM>()
                    group grp by grp.Section into grp
                    select _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp));
            }

            // Each configured test becomes one row built with its entry's section. For example,
            // two entries holding 3 and 2 tests give five rows, grouped by Section.
            if (!(CurrentCertificate.IsResumed && data != null))
                CalibrationInfoData.AddRange(from grp in PPMSettings.GetCalibrationTests(SettingName.CalibrationData, SettingType.General, CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType)?.SelectMany(m => m.CalibrationTests, (m, t) => _mapper.Map<CalibrationTest, CalibrationInfoBaseVM>(t, _screenChildFactory.CreateCalibrationInfo(this, t, m.Section))) ?? Enumerable.Empty<CalibrationInfoBaseVM>()
                                             group grp by grp.Section into grp
                                             select _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp));

            // Groups are initialized only after the list is complete, whichever branch filled it.
            foreach (var vm in CalibrationInfoData)
            {
                vm.InitializeViewModel();
            }
        }

        /// <summary>
        /// Flattens the messages of all groups into one sequence.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages() => CalibrationInfoData.SelectMany(sp => sp.Messages);
        protected override void Save()
        {
            // The mapper fills a fresh factory-made data object, which replaces the certificate's
            // calibration before its rows are rebuilt.
            var m = _mapper.Map<Calibration_2800SIVM, CalibrationData_2800SI>(this, _certificateDataFactory.CreateCalibrationDataFor_2800Si());
            CurrentCertificate.Calibration = m;
            // Clearing drops any rows the mapper copied, so the list holds only the rows converted
            // from all groups, in group order.
            m.CalibrationInfoData.Clear();
            m.CalibrationInfoData.AddRange(CalibrationInfoData.SelectMany(t => t.CalibrationInfoData).Select(si => si.ToModel()));
            base.Save();
        }
        /// <summary>
        /// With no groups, All returns true, so validity then rests on the base check alone.
        /// </summary>
        public override bool IsValid => base.IsValid && CalibrationInfoData.All(i => i.IsValid);
        public NamedList<GroupedRowCalibrationInfoBaseVM> CalibrationInfoData { get; }

        private void VerifySpecificationChanges()
        {
            CurrentCertificate.Specification.VerifyChanges(this);
        }
    }
}

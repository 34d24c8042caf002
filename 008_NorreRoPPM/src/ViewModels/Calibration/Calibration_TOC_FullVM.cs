/*
 * Drives the full TOC calibration screen. When a certificate is resumed, the view model maps its
 * stored calibration data back into itself, then initializes its two optional child tests. On save
 * it maps its own state into a new TOC-full calibration data object that replaces the
 * certificate's Calibration. Validity and messages combine its own state with those of the
 * children, and a null child counts as valid and adds no messages. The screen is shown only when
 * settings list calibration tests for the device model and maintenance type.
 */
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using ISFS.WPF.Core.ViewModels;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.Helpers;
using NorreRo.PPM.LookupFiles;
using NorreRo.PPM.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.CalibrationData;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.TypeMapping;

using PPMDevice = PRIRONOR.Certificates.PPM.Models.PPMDevice;

namespace NorreRo.PPM.ViewModels.Calibration
{
    public class Calibration_TOC_FullVM : BaseVM<IPPMCertificate>
    {
        /// <summary>
        /// Maps data in both directions: from stored calibration data into this view model on
        /// resume, and from this view model into new data on save.
        /// </summary>
        private readonly ITypeMapper _mapper;
        /// <summary>
        /// Supplies the empty TOC-full data object that Save fills.
        /// </summary>
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IScreenChildFactory _screenChildFactory;

        public Calibration_TOC_FullVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
        {
            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;

            // Before moving on, the certificate's specification verifies changes against this view
            // model.
            OnMovingNext += () => { CurrentCertificate.Specification.VerifyChanges(this); };

            Header = new HeaderVM(this, ScreenName);
            Footer = new FooterVM(this);
        }

        /// <summary>
        /// Every use of these children below tolerates null.
        /// </summary>
        public BaseChildVM<IPPMCertificate, BaseVM<IPPMCertificate>> FlowMeterTemperatureTest { get; private set; }
        public BaseChildVM<IPPMCertificate, BaseVM<IPPMCertificate>> ConductivityTOCTest { get; private set; }

        public override bool ShouldDisplay()
        {
            // Looks up the general calibration-data setting for this device model and the
            // customer's maintenance type.
            var calibrationModelTypes = PPMSettings.GetCalibrationTests(SettingName.CalibrationData, SettingType.General, CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType);
            // A null or empty result hides the screen, and any entry shows it.
            return (calibrationModelTypes != null && calibrationModelTypes.Any());
        }

        public override void InitializeViewModel()
        {
            // Base initialization runs before the resumed data is mapped in and before the
            // children initialize.
            base.InitializeViewModel();

            #region Interruptibility

            // Only a resumed certificate copies its stored Calibration back into this view model,
            // so a new certificate keeps its initial values.
            if (CurrentCertificate.IsResumed)
            { _mapper.Map<CalibrationDataBase, Calibration_TOC_FullVM>(CurrentCertificate.Calibration, this); }

            #endregion

            // Children initialize after the mapping, and the null-conditional call skips a missing
            // child.
            ConductivityTOCTest?.InitializeViewModel();
            FlowMeterTemperatureTest?.InitializeViewModel();
        }

        protected override void Save()
        {
            // The factory's new object is the mapping target, and the result is typed
            // CalibrationData_TOC_Full whatever was stored before.
            CalibrationData_TOC_Full calibrationData = _mapper.Map<Calibration_TOC_FullVM, CalibrationData_TOC_Full>(this, _certificateDataFactory.CreateCalibrationDataFor_TocFull());
            // Calibration is replaced before base.Save runs, so the base save sees the new data.
            CurrentCertificate.Calibration = calibrationData;
            base.Save();
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Union merges both children's messages and drops duplicates by Message equality, and
            // a null child contributes an empty sequence.
            var messages = Enumerable.Empty<Message>()
            .Union(ConductivityTOCTest?.Messages ?? Enumerable.Empty<Message>())
            .Union(FlowMeterTemperatureTest?.Messages ?? Enumerable.Empty<Message>());

            return messages;
        }

        /// <summary>
        /// A comparison with != false makes a null child count as valid, because null?.IsValid
        /// gives null, which is not false. For example, with ConductivityTOCTest null and
        /// FlowMeterTemperatureTest invalid, the result is false only because of the flow meter
        /// child.
        /// </summary>
        public override bool IsValid => base.IsValid && FlowMeterTemperatureTest?.IsValid != false && ConductivityTOCTest?.IsValid != false;
    }

    /// <summary>
    /// Adds no rules, so this view model is checked only by whatever rules its base validator
    /// holds.
    /// </summary>
    public class Calibration_TOC_FullVMValidator : MiraCalBaseValidator<Calibration_TOC_FullVM>
    {
        public Calibration_TOC_FullVMValidator()
        {
        }
    }
}

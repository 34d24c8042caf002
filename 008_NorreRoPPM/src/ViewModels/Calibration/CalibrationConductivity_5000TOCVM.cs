
/*
 * Drives a calibration screen that records a certificate's conductivity and TOC calibration and
 * verification coefficients, lamp hours, a test result, a next-calibration date and grouped
 * calibration-info rows. ShouldDisplay decides from the maintenance type and the lookup settings
 * whether the screen appears at all. InitializeViewModel fills the rows either from the saved 5000
 * TOC test, when the certificate is resumed and holds one, or from the settings tests, and only
 * then initializes each group. Save rebuilds the test model from the properties through the
 * mapper, copies the rows back, sets a four-decimal format on each present coefficient and then
 * calls the base save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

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
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.CalibrationData;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using PRIRONOR.Certificates.PPM.Models.ConductivityTOCTest;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.TypeMapping;

namespace NorreRo.PPM.ViewModels.Calibration
{
    /// <summary>
    /// Holds nineteen nullable decimal values (one lamp-hours value, six conductivity coefficients
    /// and twelve TOC coefficients) plus the rows in CalibrationInfoData; the mapper moves the
    /// scalar values between this class and ConductivityTOCTest_5000TOC in both directions.
    /// </summary>
    public class CalibrationConductivity_5000TOCVM : BaseVM<IPPMCertificate>
    {
        /// <summary>
        /// Builds the per-row calibration-info view models and the section groups that wrap them,
        /// in both the resumed and the fresh path.
        /// </summary>
        private readonly IScreenChildFactory _screenChildFactory;
        private readonly ITypeMapper _mapper;
        /// <summary>
        /// Supplies a new full TOC calibration container and a new 5000 TOC test whenever Save
        /// needs them.
        /// </summary>
        private readonly ICertificateDataFactory _certificateDataFactory;

        /// <summary>
        /// Backing fields for the public properties; each is only written through its setter, which
        /// raises a change notice.
        /// </summary>
        private decimal? _lampHoursRemaining;
        private decimal? _conductivityCalibrationMultC1Value;
        private decimal? _conductivityCalibrationAdderC1Value;
        private decimal? _conductivityVerificationMultC1Value;
        private decimal? _conductivityVerificationAdderC1Value;
        private decimal? _conductivityVerificationMultC2Value;
        private decimal? _conductivityVerificationAdderC2Value;
        private decimal? _tOCCalibrationMultM1Value;
        private decimal? _tOCCalibrationMultM2Value;
        private decimal? _tOCCalibrationMultM3Value;
        private decimal? _tOCCalibrationAdderA1Value;
        private decimal? _tOCCalibrationAdderA2Value;
        private decimal? _tOCCalibrationAdderA3Value;
        private decimal? _tOCVerificationMultM1Value;
        private decimal? _tOCVerificationMultM2Value;
        private decimal? _tOCVerificationMultM3Value;
        private decimal? _tOCVerificationAdderA1Value;
        private decimal? _tOCVerificationAdderA2Value;
        private decimal? _tOCVerificationAdderA3Value;
        /// <summary>
        /// Result chosen for the whole test, stored next to the coefficients and mapped with them.
        /// </summary>
        private IndicationResult _testResult;
        private DateTime? _nextCalibration;

        /// <summary>
        /// The services come from the caller; mapper, data factory and child factory are kept for
        /// InitializeViewModel and Save.
        /// </summary>
        public CalibrationConductivity_5000TOCVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider,
            ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory) : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
        {
            // The list is created here so that InitializeViewModel can add to it and IsValid and
            // GetChildMessages can read it even before any rows exist.
            CalibrationInfoData = new NamedList<GroupedRowCalibrationInfoBaseVM>();
            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;

            // Before the user moves on, the certificate specification checks this screen's
            // changes, so edits are reviewed at navigation time rather than as each value is
            // typed.
            OnMovingNext += () => CurrentCertificate.Specification.VerifyChanges(this);
            Header = new HeaderVM(this, ScreenName);
            Footer = new FooterVM(this);
        }

        public override bool ShouldDisplay()
        {
            var mtType = CurrentCertificate.Customer.MaintenanceType;
            
            // PpmAm maintenance hides the screen whatever the settings say.
            if(mtType != MaintenanceType.PpmAm)
            {
                // Looks up the conductivity calibration tests set for this device model and
                // maintenance type.
                var method = PPMSettings.GetCalibrationTests(LookupFiles.SettingName.CalibrationConductivity, SettingType.General, CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType);
                if(method == null) { return false; }
                // Shown only if at least one model entry lists a test; a lookup whose entries all
                // have empty test lists still hides the screen.
                return method.SelectMany(t => t.CalibrationTests).Any();
            }
            return false;
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // The cast gives null when the certificate holds no calibration or one of another
            // type, and then the settings path below runs.
            var calibration = CurrentCertificate.Calibration as CalibrationData_TOC_Full;
            // Likewise null when the stored test is not the 5000 TOC kind, so a certificate saved
            // with another test type starts again from settings.
            var ctest = (calibration?.ConductivityTOCTest as ConductivityTOCTest_5000TOC);

            if (CurrentCertificate.IsResumed && ctest != null)
            {
                // Copies the saved coefficients, result and date onto this view model's
                // properties; each setter raises its own change notice.
                _mapper.Map(ctest, this);
                
                var infoData = CalibrationInfoData;
                // Each saved row is mapped onto a new row view model and the rows are grouped by
                // Section; if the saved list is null the null-conditional chain yields null and an
                // empty sequence is added instead.
                infoData.AddRange(
                    (ctest.ConductivityCalibrationInfoData?.Select(si => _mapper.Map<CalibrationInfoBase, CalibrationInfoBaseVM>(si, _screenChildFactory.CreateCalibrationInfo(this, si, LookupFiles.SettingName.CalibrationConductivity)))?.GroupBy(grp => grp.Section)?.Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp))) ?? Enumerable.Empty<GroupedRowCalibrationInfoBaseVM>());
            }
            
            // This is the exact complement of the resumed condition above, so one and only one of
            // the two branches fills the list.
            if (!CurrentCertificate.IsResumed || ctest == null)
            {
                // A missing settings entry becomes an empty sequence, which leaves the list empty
                // and the screen without rows.
                var test = PPMSettings.GetCalibrationTests(LookupFiles.SettingName.CalibrationConductivity, SettingType.General, CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType) ?? Enumerable.Empty<CalibrationModelType>();

                // Each pair of a settings model and one of its tests becomes a row built with that
                // model's Section; rows are then grouped so tests from several models sharing a
                // section land in one group.
                CalibrationInfoData.AddRange(
                    test.SelectMany(m => m.CalibrationTests, (m, t) => _mapper.Map<CalibrationTest, CalibrationInfoBaseVM>(t, _screenChildFactory.CreateCalibrationInfo(this, t, m.Section)))?.GroupBy(grp => grp.Section).Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)));
            }

            // Keeps a date restored by the mapper and falls back to the current time otherwise, so
            // the date is never null after initialization.
            NextCalibration = NextCalibration ?? DateTime.Now;
            // Groups are initialized only after the list is fully built, whichever branch filled
            // it.
            foreach (var calInfo in CalibrationInfoData)
            {
                calInfo.InitializeViewModel();
            }
        }

        /// <summary>
        /// Flattens each group's messages into one sequence for the screen; an empty list gives no
        /// messages.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return CalibrationInfoData.SelectMany(sp => sp.Messages);
        }

        protected override void Save()
        {
            // Reuses the certificate's full TOC calibration if it holds one, otherwise takes a new
            // one; a calibration of another type is replaced by the new one.
            var calibration = CurrentCertificate.Calibration as CalibrationData_TOC_Full ?? _certificateDataFactory.CreateCalibrationDataFor_TocFull();
            // The assignment is needed so a newly created container is attached to the
            // certificate; for an existing one it is a no-op.
            CurrentCertificate.Calibration = calibration;

            // A fresh test object is filled from this view model on every save, so the earlier
            // saved test is replaced rather than updated.
            var ctest = _mapper.Map<CalibrationConductivity_5000TOCVM, ConductivityTOCTest_5000TOC>(this, _certificateDataFactory.CreateConductivityTocTestFor_5000Toc());
            calibration.ConductivityTOCTest = ctest;
            // Cleared before refilling so whatever the factory or the mapper placed in the list is
            // not kept beside the rows from the screen.
            ctest.ConductivityCalibrationInfoData.Clear();
            // Rows are flattened out of their groups in list order and each row turns itself back
            // into its model.
            ctest.ConductivityCalibrationInfoData.AddRange(CalibrationInfoData.SelectMany(grp => grp.CalibrationInfoData).Select(si => si.ToModel()));
            // F4 is the .NET fixed-point pattern with four decimal places, so 1.5 would be written
            // as 1.5000; values that are null are skipped.
            if (ctest.LampHoursRemaining != null)
            {
                ctest.LampHoursRemaining.Format = "F4";
            }
            if (ctest.ConductivityCalibrationAdderC1Value != null)
            {
                ctest.ConductivityCalibrationAdderC1Value.Format = "F4";
            }
            if (ctest.ConductivityCalibrationMultC1Value != null)
            {
                ctest.ConductivityCalibrationMultC1Value.Format = "F4";
            }
            if (ctest.ConductivityVerificationAdderC1Value != null)
            {
                ctest.ConductivityVerificationAdderC1Value.Format = "F4";
            }
            if (ctest.ConductivityVerificationAdderC2Value != null)
            {
                ctest.ConductivityVerificationAdderC2Value.Format = "F4";
            }
            if (ctest.ConductivityVerificationMultC1Value != null)
            {
                ctest.ConductivityVerificationMultC1Value.Format = "F4";
            }
            if (ctest.ConductivityVerificationMultC2Value != null)
            {
                ctest.ConductivityVerificationMultC2Value.Format = "F4";
            }
            // The same four-decimal format is applied to the six TOC calibration multipliers and
            // adders.
            if (ctest.TOCCalibrationAdderA1Value != null)
            {
                ctest.TOCCalibrationAdderA1Value.Format = "F4";
            }
            if (ctest.TOCCalibrationAdderA2Value != null)
            {
                ctest.TOCCalibrationAdderA2Value.Format = "F4";
            }
            if (ctest.TOCCalibrationAdderA3Value != null)
            {
                ctest.TOCCalibrationAdderA3Value.Format = "F4";
            }
            if (ctest.TOCCalibrationMultM1Value != null)
            {
                ctest.TOCCalibrationMultM1Value.Format = "F4";
            }
            if (ctest.TOCCalibrationMultM2Value != null)
            {
                ctest.TOCCalibrationMultM2Value.Format = "F4";
            }
            if (ctest.TOCCalibrationMultM3Value != null)
            {
                ctest.TOCCalibrationMultM3Value.Format = "F4";
            }
            // And again to the six TOC verification multipliers and adders, giving nineteen
            // formatted values in total when all are present.
            if (ctest.TOCVerificationAdderA1Value != null)
            {
                ctest.TOCVerificationAdderA1Value.Format = "F4";
            }
            if (ctest.TOCVerificationAdderA2Value != null)
            {
                ctest.TOCVerificationAdderA2Value.Format = "F4";
            }
            if (ctest.TOCVerificationAdderA3Value != null)
            {
                ctest.TOCVerificationAdderA3Value.Format = "F4";
            }
            if (ctest.TOCVerificationMultM1Value != null)
            {
                ctest.TOCVerificationMultM1Value.Format = "F4";
            }
            if (ctest.TOCVerificationMultM2Value != null)
            {
                ctest.TOCVerificationMultM2Value.Format = "F4";
            }
            if (ctest.TOCVerificationMultM3Value != null)
            {
                ctest.TOCVerificationMultM3Value.Format = "F4";
            }
            // Runs last, after the calibration and its test are attached and fully filled.
            base.Save();
        }

        /// <summary>
        /// One invalid group makes the whole screen invalid; with no groups All returns true, so
        /// validity then rests on the base check.
        /// </summary>
        public override bool IsValid => base.IsValid && CalibrationInfoData.All(i => i.IsValid);
        /// <summary>
        /// Getter-only, assigned once in the constructor; rows are added to it rather than the list
        /// being replaced.
        /// </summary>
        public NamedList<GroupedRowCalibrationInfoBaseVM> CalibrationInfoData { get; }
        /// <summary>
        /// Each property setter returns early when the new value equals the old one (two nulls
        /// count as equal), so no change notice is raised for a no-op assignment.
        /// </summary>
        public decimal? LampHoursRemaining
        {
            get { return _lampHoursRemaining; }
            set
            {
                if (_lampHoursRemaining == value) { return; }
                _lampHoursRemaining = value;
                RaisePropertyChanged("LampHoursRemaining");
            }
        }
        /// <summary>
        /// Conductivity calibration multiplier C1; its adder pair follows, and the verification
        /// values have both C1 and C2 pairs.
        /// </summary>
        public decimal? ConductivityCalibrationMultC1Value
        {
            get { return _conductivityCalibrationMultC1Value; }
            set
            {
                if (_conductivityCalibrationMultC1Value == value) { return; }
                _conductivityCalibrationMultC1Value = value;
                RaisePropertyChanged("ConductivityCalibrationMultC1Value");
            }
        }
        public decimal? ConductivityCalibrationAdderC1Value
        {
            get { return _conductivityCalibrationAdderC1Value; }
            set
            {
                if (_conductivityCalibrationAdderC1Value == value) { return; }
                _conductivityCalibrationAdderC1Value = value;
                RaisePropertyChanged("ConductivityCalibrationAdderC1Value");
            }
        }
        public decimal? ConductivityVerificationMultC1Value
        {
            get { return _conductivityVerificationMultC1Value; }
            set
            {
                if (_conductivityVerificationMultC1Value == value) { return; }
                _conductivityVerificationMultC1Value = value;
                RaisePropertyChanged("ConductivityVerificationMultC1Value");
            }
        }
        public decimal? ConductivityVerificationAdderC1Value
        {
            get { return _conductivityVerificationAdderC1Value; }
            set
            {
                if (_conductivityVerificationAdderC1Value == value) { return; }
                _conductivityVerificationAdderC1Value = value;
                RaisePropertyChanged("ConductivityVerificationAdderC1Value");
            }
        }
        public decimal? ConductivityVerificationMultC2Value
        {
            get { return _conductivityVerificationMultC2Value; }
            set
            {
                if (_conductivityVerificationMultC2Value == value) { return; }
                _conductivityVerificationMultC2Value = value;
                RaisePropertyChanged("ConductivityVerificationMultC2Value");
            }
        }
        public decimal? ConductivityVerificationAdderC2Value
        {
            get { return _conductivityVerificationAdderC2Value; }
            set
            {
                if (_conductivityVerificationAdderC2Value == value) { return; }
                _conductivityVerificationAdderC2Value = value;
                RaisePropertyChanged("ConductivityVerificationAdderC2Value");
            }
        }
        /// <summary>
        /// TOC calibration multipliers M1 to M3 and adders A1 to A3; the verification set below
        /// repeats the same six slots.
        /// </summary>
        public decimal? TOCCalibrationMultM1Value
        {
            get { return _tOCCalibrationMultM1Value; }
            set
            {
                if (_tOCCalibrationMultM1Value == value) { return; }
                _tOCCalibrationMultM1Value = value;
                RaisePropertyChanged("TOCCalibrationMultM1Value");
            }
        }
        public decimal? TOCCalibrationMultM2Value
        {
            get { return _tOCCalibrationMultM2Value; }
            set
            {
                if (_tOCCalibrationMultM2Value == value) { return; }
                _tOCCalibrationMultM2Value = value;
                RaisePropertyChanged("TOCCalibrationMultM2Value");
            }
        }
        public decimal? TOCCalibrationMultM3Value
        {
            get { return _tOCCalibrationMultM3Value; }
            set
            {
                if (_tOCCalibrationMultM3Value == value) { return; }
                _tOCCalibrationMultM3Value = value;
                RaisePropertyChanged("TOCCalibrationMultM3Value");
            }
        }
        public decimal? TOCCalibrationAdderA1Value
        {
            get { return _tOCCalibrationAdderA1Value; }
            set
            {
                if (_tOCCalibrationAdderA1Value == value) { return; }
                _tOCCalibrationAdderA1Value = value;
                RaisePropertyChanged("TOCCalibrationAdderA1Value");
            }
        }
        public decimal? TOCCalibrationAdderA2Value
        {
            get { return _tOCCalibrationAdderA2Value; }
            set
            {
                if (_tOCCalibrationAdderA2Value == value) { return; }
                _tOCCalibrationAdderA2Value = value;
                RaisePropertyChanged("TOCCalibrationAdderA2Value");
            }
        }
        public decimal? TOCCalibrationAdderA3Value
        {
            get { return _tOCCalibrationAdderA3Value; }
            set
            {
                if (_tOCCalibrationAdderA3Value == value) { return; }
                _tOCCalibrationAdderA3Value = value;
                RaisePropertyChanged("TOCCalibrationAdderA3Value");
            }
        }
        public decimal? TOCVerificationMultM1Value
        {
            get { return _tOCVerificationMultM1Value; }
            set
            {
                if (_tOCVerificationMultM1Value == value) { return; }
                _tOCVerificationMultM1Value = value;
                RaisePropertyChanged("TOCVerificationMultM1Value");
            }
        }
        public decimal? TOCVerificationMultM2Value
        {
            get { return _tOCVerificationMultM2Value; }
            set
            {
                if (_tOCVerificationMultM2Value == value) { return; }
                _tOCVerificationMultM2Value = value;
                RaisePropertyChanged("TOCVerificationMultM2Value");
            }
        }
        public decimal? TOCVerificationMultM3Value
        {
            get { return _tOCVerificationMultM3Value; }
            set
            {
                if (_tOCVerificationMultM3Value == value) { return; }
                _tOCVerificationMultM3Value = value;
                RaisePropertyChanged("TOCVerificationMultM3Value");
            }
        }
        public decimal? TOCVerificationAdderA1Value
        {
            get { return _tOCVerificationAdderA1Value; }
            set
            {
                if (_tOCVerificationAdderA1Value == value) { return; }
                _tOCVerificationAdderA1Value = value;
                RaisePropertyChanged("TOCVerificationAdderA1Value");
            }
        }
        public decimal? TOCVerificationAdderA2Value
        {
            get { return _tOCVerificationAdderA2Value; }
            set
            {
                if (_tOCVerificationAdderA2Value == value) { return; }
                _tOCVerificationAdderA2Value = value;
                RaisePropertyChanged("TOCVerificationAdderA2Value");
            }
        }
        public decimal? TOCVerificationAdderA3Value
        {
            get { return _tOCVerificationAdderA3Value; }
            set
            {
                if (_tOCVerificationAdderA3Value == value) { return; }
                _tOCVerificationAdderA3Value = value;
                RaisePropertyChanged("TOCVerificationAdderA3Value");
            }
        }
        /// <summary>
        /// Equality here uses the type's == operator, which for an enum compares the stored value.
        /// </summary>
        public IndicationResult TestResult
        {
            get { return _testResult; }
            set
            {
                if (_testResult == value) { return; }
                _testResult = value;
                RaisePropertyChanged("TestResult");
            }
        }
        /// <summary>
        /// Null only until InitializeViewModel runs, which sets it to now when nothing was
        /// restored.
        /// </summary>
        public DateTime? NextCalibration
        {
            get { return _nextCalibration; }
            set
            {
                if (_nextCalibration == value) { return; }
                _nextCalibration = value;
                RaisePropertyChanged("NextCalibration");
            }
        }
    }
}

/*
 * Backs one calibration screen with conductivity and TOC coefficient values, a lamp-hours figure,
 * a test result, a next-calibration date and grouped calibration-info rows. ShouldDisplay hides
 * the screen for final checkout, or when the settings list no calibration tests for the device
 * model and maintenance type. InitializeViewModel fills the rows and values from the saved test
 * when the certificate is resumed and holds one, and otherwise builds fresh rows from the
 * settings. Save maps the view model into a newly created test model, copies the rows back, and
 * sets a four-decimal format on each non-null coefficient. Validity needs the base check and every
 * row group to pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.CalibrationData;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using PRIRONOR.Certificates.PPM.Models.ConductivityTOCTest;
using PRIRONOR.Certificates.PPM.Models.Factories;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.LookupFiles;
using NorreRo.PPM.ViewModels.Calibration.CalibrationInfo;
using NorreRo.PPM.ViewModels.Factories;
using PRIRONOR.TypeMapping;

namespace NorreRo.PPM.ViewModels.Calibration
{
    public class CalibrationConductivity_5000TOCeVM : BaseVM<IPPMCertificate>
    {
        /// <summary>
        /// Creates the per-test row view models and the section groups that hold them, both when
        /// loading and when resuming.
        /// </summary>
        private readonly IScreenChildFactory _screenChildFactory;
        /// <summary>
        /// Moves values both ways: from the saved test model into this view model on resume, and
        /// from this view model into a new test model on save.
        /// </summary>
        private readonly ITypeMapper _mapper;
        /// <summary>
        /// Supplies the calibration data container and the test model that Save fills.
        /// </summary>
        private readonly ICertificateDataFactory _certificateDataFactory;

        public CalibrationConductivity_5000TOCeVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation,
            ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper,
            ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
        {
            // The list is created here and the property is get-only, so InitializeViewModel and
            // Save always work on this one instance.
            CalibrationInfoData = new NamedList<GroupedRowCalibrationInfoBaseVM>();
            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;

            // Each time the user moves to the next screen, the certificate's specification is
            // asked to verify changes against this view model.
            OnMovingNext += () => { CurrentCertificate.Specification.VerifyChanges(this); };

            Header = new HeaderVM(this, ScreenName);
            Footer = new FooterVM(this);
        }

        #region Overrides of ViewModelBase

        /// <summary>
        /// Check whether this test must be on current report
        /// </summary>
        /// <returns>True when condition is valid, otherwise False</returns>
        public override bool ShouldDisplay()
        {
            // Final checkout never shows this screen; for any other maintenance type, the settings
            // decide.
            var opt = CurrentCertificate.Customer.MaintenanceType;
            if (opt != MaintenanceType.FINAL_CHECKOUT)
            {
                var modelType = PPMSettings.GetCalibrationTests(SettingName.CalibrationConductivity, SettingType.General, CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType);
                // Null settings mean nothing is configured, so the screen is hidden; otherwise it
                // shows only if at least one entry has a test.
                if (modelType == null) { return false; }
                return modelType.SelectMany(t => t.CalibrationTests).Any();
            }
            return false;
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // Both casts give null when the certificate holds another calibration type or another
            // test type, which sends the code down the fresh path below.
            var data = CurrentCertificate.Calibration as CalibrationData_TOC_Full;
            var currentTest = data?.ConductivityTOCTest as ConductivityTOCTest_5000TOCe;
            if (CurrentCertificate.IsResumed && currentTest != null)
            {
                // Restores the scalar values, such as coefficients, result and next date, from the
                // saved test onto this instance.
                _mapper.Map(currentTest, this);
                // Each saved row becomes a child view model built by the factory with the
                // conductivity setting name. The children are then grouped by their Section, one
                // group per distinct section. A null saved list yields no groups.
                CalibrationInfoData.AddRange((currentTest.ConductivityCalibrationInfoData?.Select(si => _mapper.Map<CalibrationInfoBase, CalibrationInfoBaseVM>(si, _screenChildFactory.CreateCalibrationInfo(this, si, SettingName.CalibrationConductivity))) ?? Enumerable.Empty<CalibrationInfoBaseVM>())
                    .GroupBy(grp => grp.Section).Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)));
            }
            // This is the exact negation of the resume condition above, so exactly one of the two
            // branches runs.
            if (!CurrentCertificate.IsResumed || currentTest == null)
            {
                // Every configured test of every settings entry becomes a child view model tagged
                // with that entry's Section, and the children are then grouped by section. If the
                // settings return null, the null-conditional chain is null and the empty fallback
                // adds no groups.
                CalibrationInfoData.AddRange(PPMSettings.GetCalibrationTests(SettingName.CalibrationConductivity, SettingType.General, CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType)
                    ?.SelectMany(m => m.CalibrationTests, (m, t) => _mapper.Map<CalibrationTest, CalibrationInfoBaseVM>(t, _screenChildFactory.CreateCalibrationInfo(this, t, m.Section)))
                    .GroupBy(grp => grp.Section).Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)) ?? Enumerable.Empty<CalibrationInfoBaseVM>()
                    .GroupBy(grp => grp.Section).Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)));
            }
            // Keeps a date restored from the saved test; only when none was set does it default to
            // the current time.
            NextCalibration = NextCalibration ?? DateTime.Now;
            // Children are initialized only after all groups exist, so each one runs against a
            // fully populated list.
            foreach (var calVM in CalibrationInfoData)
            {
                calVM.InitializeViewModel();
            }
        }

        /// <summary>
        /// Collects the messages of every row group into one flat sequence for the base class.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages() => CalibrationInfoData.SelectMany(sp => sp.Messages);

        protected override void Save()
        {
            // Reuses the existing calibration data when it is already of the TOC full type;
            // otherwise a new container is created. Assigning it back replaces any other
            // calibration type the certificate held.
            var data = CurrentCertificate.Calibration as CalibrationData_TOC_Full ?? _certificateDataFactory.CreateCalibrationDataFor_TocFull();
            CurrentCertificate.Calibration = data;
            // A new test object is built on every save and filled from this view model, so the
            // previously stored test is replaced rather than edited.
            var currentTest = _mapper.Map<CalibrationConductivity_5000TOCeVM, ConductivityTOCTest_5000TOCe>(this, _certificateDataFactory.CreateConductivityTocTestFor_5000ToCe());
            data.ConductivityTOCTest = currentTest;

            // Clearing first means the list holds only the rows now on screen, whatever the
            // mapping may have put there.
            currentTest.ConductivityCalibrationInfoData.Clear();
            // Flattens the groups back into a single list in group order, turning each row into
            // its model with ToModel.
            currentTest.ConductivityCalibrationInfoData.AddRange(CalibrationInfoData.SelectMany(grp => grp.CalibrationInfoData).Select(si => si.ToModel()));
            
            // F4 is the .NET fixed-point pattern with four decimals, so 1.5 becomes 1.5000. Each
            // block skips values that are null.
            if (currentTest.LampHoursRemaining != null)
            {
                currentTest.LampHoursRemaining.Format = "F4";
            }
            if (currentTest.ConductivityCalibrationAdderC1Value != null)
            {
                currentTest.ConductivityCalibrationAdderC1Value.Format = "F4";
            }
            if (currentTest.ConductivityCalibrationMultC1Value != null)
            {
                currentTest.ConductivityCalibrationMultC1Value.Format = "F4";
            }
            if (currentTest.ConductivityVerificationAdderC1Value != null)
            {
                currentTest.ConductivityVerificationAdderC1Value.Format = "F4";
            }
            if (currentTest.ConductivityVerificationAdderC2Value != null)
            {
                currentTest.ConductivityVerificationAdderC2Value.Format = "F4";
            }
            if (currentTest.ConductivityVerificationMultC1Value != null)
            {
                currentTest.ConductivityVerificationMultC1Value.Format = "F4";
            }
            if (currentTest.ConductivityVerificationMultC2Value != null)
            {
                currentTest.ConductivityVerificationMultC2Value.Format = "F4";
            }
            // Same four-decimal format for the TOC calibration adders and multipliers, then for
            // the TOC verification ones.
            if (currentTest.TOCCalibrationAdderA1Value != null)
            {
                currentTest.TOCCalibrationAdderA1Value.Format = "F4";
            }
            if (currentTest.TOCCalibrationAdderA2Value != null)
            {
                currentTest.TOCCalibrationAdderA2Value.Format = "F4";
            }
            if (currentTest.TOCCalibrationAdderA3Value != null)
            {
                currentTest.TOCCalibrationAdderA3Value.Format = "F4";
            }
            if (currentTest.TOCCalibrationMultM1Value != null)
            {
                currentTest.TOCCalibrationMultM1Value.Format = "F4";
            }
            if (currentTest.TOCCalibrationMultM2Value != null)
            {
                currentTest.TOCCalibrationMultM2Value.Format = "F4";
            }
            if (currentTest.TOCCalibrationMultM3Value != null)
            {
                currentTest.TOCCalibrationMultM3Value.Format = "F4";
            }
            if (currentTest.TOCVerificationAdderA1Value != null)
            {
                currentTest.TOCVerificationAdderA1Value.Format = "F4";
            }
            if (currentTest.TOCVerificationAdderA2Value != null)
            {
                currentTest.TOCVerificationAdderA2Value.Format = "F4";
            }
            if (currentTest.TOCVerificationAdderA3Value != null)
            {
                currentTest.TOCVerificationAdderA3Value.Format = "F4";
            }
            if (currentTest.TOCVerificationMultM1Value != null)
            {
                currentTest.TOCVerificationMultM1Value.Format = "F4";
            }
            if (currentTest.TOCVerificationMultM2Value != null)
            {
                currentTest.TOCVerificationMultM2Value.Format = "F4";
            }
            if (currentTest.TOCVerificationMultM3Value != null)
            {
                currentTest.TOCVerificationMultM3Value.Format = "F4";
            }

            // Runs last, after the certificate already holds the rebuilt calibration data and
            // test.
            base.Save();
        }

        /// <summary>
        /// All returns true on an empty list, so with no row groups only the base check decides.
        /// </summary>
        public override bool IsValid => base.IsValid && CalibrationInfoData.All(i => i.IsValid);

        #endregion

        #region Members

        #region INPC Properties

        /// <summary>
        /// Row groups keyed by section; Save writes their rows back to the test model, IsValid
        /// checks them and GetChildMessages reads their messages.
        /// </summary>
        public NamedList<GroupedRowCalibrationInfoBaseVM> CalibrationInfoData { get; }

        /// <summary>
        /// Each backing field below follows the same pattern: the setter returns early when the
        /// value is unchanged, so no change notification fires. Two nulls compare equal.
        /// </summary>
        private decimal? _lampHoursRemaining;

        public decimal? LampHoursRemaining
        {
            get => _lampHoursRemaining;
            set
            {
                // For nullable decimals, equality compares numeric value, so 1.0 and 1.00 count as
                // equal and do not notify.
                if (_lampHoursRemaining == value) return;
                _lampHoursRemaining = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Conductivity coefficients, one calibration and two verification multiplier and adder
        /// pairs; Save formats each non-null one to four decimals.
        /// </summary>
        private decimal? _conductivityCalibrationMultC1Value;

        public decimal? ConductivityCalibrationMultC1Value
        {
            get => _conductivityCalibrationMultC1Value;
            set
            {
                if (_conductivityCalibrationMultC1Value == value) return;
                _conductivityCalibrationMultC1Value = value;
                RaisePropertyChanged();
            }
        }

        private decimal? _conductivityCalibrationAdderC1Value;

        public decimal? ConductivityCalibrationAdderC1Value
        {
            get => _conductivityCalibrationAdderC1Value;
            set
            {
                if (_conductivityCalibrationAdderC1Value == value) return;
                _conductivityCalibrationAdderC1Value = value;
                RaisePropertyChanged();
            }
        }

        private decimal? _conductivityVerificationMultC1Value;

        public decimal? ConductivityVerificationMultC1Value
        {
            get => _conductivityVerificationMultC1Value;
            set
            {
                if (_conductivityVerificationMultC1Value == value) return;
                _conductivityVerificationMultC1Value = value;
                RaisePropertyChanged();
            }
        }

        private decimal? _conductivityVerificationAdderC1Value;

        public decimal? ConductivityVerificationAdderC1Value
        {
            get => _conductivityVerificationAdderC1Value;
            set
            {
                if (_conductivityVerificationAdderC1Value == value) return;
                _conductivityVerificationAdderC1Value = value;
                RaisePropertyChanged();
            }
        }

        private decimal? _conductivityVerificationMultC2Value;

        public decimal? ConductivityVerificationMultC2Value
        {
            get => _conductivityVerificationMultC2Value;
            set
            {
                if (_conductivityVerificationMultC2Value == value) return;
                _conductivityVerificationMultC2Value = value;
                RaisePropertyChanged();
            }
        }

        private decimal? _conductivityVerificationAdderC2Value;

        public decimal? ConductivityVerificationAdderC2Value
        {
            get => _conductivityVerificationAdderC2Value;
            set
            {
                if (_conductivityVerificationAdderC2Value == value) return;
                _conductivityVerificationAdderC2Value = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// TOC coefficients: three multipliers and three adders for calibration, and the same set
        /// for verification, all formatted to F4 on save.
        /// </summary>
        private decimal? _tOCCalibrationMultM1Value;

        public decimal? TOCCalibrationMultM1Value
        {
            get => _tOCCalibrationMultM1Value;
            set
            {
                if (_tOCCalibrationMultM1Value == value) return;
                _tOCCalibrationMultM1Value = value;
                RaisePropertyChanged();
            }
        }

        private decimal? _tOCCalibrationMultM2Value;

        public decimal? TOCCalibrationMultM2Value
        {
            get => _tOCCalibrationMultM2Value;
            set
            {
                if (_tOCCalibrationMultM2Value == value) return;
                _tOCCalibrationMultM2Value = value;
                RaisePropertyChanged();
            }
        }

        private decimal? _tOCCalibrationMultM3Value;

        public decimal? TOCCalibrationMultM3Value
        {
            get => _tOCCalibrationMultM3Value;
            set
            {
                if (_tOCCalibrationMultM3Value == value) return;
                _tOCCalibrationMultM3Value = value;
                RaisePropertyChanged();
            }
        }

        private decimal? _tOCCalibrationAdderA1Value;

        public decimal? TOCCalibrationAdderA1Value
        {
            get => _tOCCalibrationAdderA1Value;
            set
            {
                if (_tOCCalibrationAdderA1Value == value) return;
                _tOCCalibrationAdderA1Value = value;
                RaisePropertyChanged();
            }
        }

        private decimal? _tOCCalibrationAdderA2Value;

        public decimal? TOCCalibrationAdderA2Value
        {
            get => _tOCCalibrationAdderA2Value;
            set
            {
                if (_tOCCalibrationAdderA2Value == value) return;
                _tOCCalibrationAdderA2Value = value;
                RaisePropertyChanged();
            }
        }

        private decimal? _tOCCalibrationAdderA3Value;

        public decimal? TOCCalibrationAdderA3Value
        {
            get => _tOCCalibrationAdderA3Value;
            set
            {
                if (_tOCCalibrationAdderA3Value == value) return;
                _tOCCalibrationAdderA3Value = value;
                RaisePropertyChanged();
            }
        }

        private decimal? _tOCVerificationMultM1Value;

        public decimal? TOCVerificationMultM1Value
        {
            get => _tOCVerificationMultM1Value;
            set
            {
                if (_tOCVerificationMultM1Value == value) return;
                _tOCVerificationMultM1Value = value;
                RaisePropertyChanged();
            }
        }

        private decimal? _tOCVerificationMultM2Value;

        public decimal? TOCVerificationMultM2Value
        {
            get => _tOCVerificationMultM2Value;
            set
            {
                if (_tOCVerificationMultM2Value == value) return;
                _tOCVerificationMultM2Value = value;
                RaisePropertyChanged();
            }
        }

        private decimal? _tOCVerificationMultM3Value;

        public decimal? TOCVerificationMultM3Value
        {
            get => _tOCVerificationMultM3Value;
            set
            {
                if (_tOCVerificationMultM3Value == value) return;
                _tOCVerificationMultM3Value = value;
                RaisePropertyChanged();
            }
        }

        private decimal? _tOCVerificationAdderA1Value;

        public decimal? TOCVerificationAdderA1Value
        {
            get => _tOCVerificationAdderA1Value;
            set
            {
                if (_tOCVerificationAdderA1Value == value) return;
                _tOCVerificationAdderA1Value = value;
                RaisePropertyChanged();
            }
        }

        private decimal? _tOCVerificationAdderA2Value;

        public decimal? TOCVerificationAdderA2Value
        {
            get => _tOCVerificationAdderA2Value;
            set
            {
                if (_tOCVerificationAdderA2Value == value) return;
                _tOCVerificationAdderA2Value = value;
                RaisePropertyChanged();
            }
        }

        private decimal? _tOCVerificationAdderA3Value;

        public decimal? TOCVerificationAdderA3Value
        {
            get => _tOCVerificationAdderA3Value;
            set
            {
                if (_tOCVerificationAdderA3Value == value) return;
                _tOCVerificationAdderA3Value = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The test result is mapped to and from the model like the coefficients, but Save does not
        /// set a number format on it.
        /// </summary>
        private IndicationResult _testResult;

        public IndicationResult TestResult
        {
            get => _testResult;
            set
            {
                if (_testResult == value) return;
                _testResult = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Left null until InitializeViewModel runs, which then fills it from the saved test or
        /// from the current time.
        /// </summary>
        private DateTime? _nextCalibration;
        public DateTime? NextCalibration
        {
            get => _nextCalibration;
            set
            {
                if (_nextCalibration == value) return;
                _nextCalibration = value;
                RaisePropertyChanged();
            }
        }

        #endregion

        #endregion
    }
}

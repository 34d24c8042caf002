/*
 * Drives one certificate screen that collects conductivity and TOC calibration data. It shows a
 * list of calibration rows grouped by section, plus a set of nullable decimal values, a test
 * result and a next-calibration date. InitializeViewModel fills the rows in one of two ways. If
 * the certificate is resumed and already holds this test type, the rows come from the saved data.
 * Otherwise they come from lookup settings for the device model and maintenance type. Save
 * reverses this flow, writing this view model and every row back into the certificate's
 * calibration data before the base save runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core;
using NorreRo.PPM.ViewModels.Calibration.CalibrationInfo;
using NorreRo.PPM.LookupFiles;
using PRIRONOR.Certificates.PPM.Specification;
using PRIRONOR.Certificates.PPM.Models.ConductivityTOCTest;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using static NorreRo.PPM.LookupFiles.PPMSettings;
using static NorreRo.PPM.LookupFiles.SettingType;
using static NorreRo.PPM.LookupFiles.SettingName;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using NorreRo.Core.ViewModels;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.PPM.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.Factories;
using static PRIRONOR.Certificates.Common.Models.IndicationResult;
using PRIRONOR.TypeMapping;
using CalibrationData = PRIRONOR.Certificates.PPM.Models.CalibrationData;

namespace NorreRo.PPM.ViewModels.Calibration
{
    /// <summary>
    /// Screen view model whose state is read from and written to the ConductivityTOCTest_4000TOC
    /// part of a CalibrationData_TOC_Full certificate model.
    /// </summary>
    public class CalibrationConductivity_4000TOCVM : BaseVM<IPPMCertificate>
    {
        /// <summary>
        /// Creates the row view models and the section groups that wrap them, each bound to this
        /// screen.
        /// </summary>
        private readonly IScreenChildFactory _screenChildFactory;
        /// <summary>
        /// Copies data in both directions: model to view model on resume, and view model to model
        /// on save.
        /// </summary>
        private readonly ITypeMapper _mapper;
        /// <summary>
        /// Supplies new certificate model objects when Save has nothing to reuse.
        /// </summary>
        private readonly ICertificateDataFactory _certificateDataFactory;

        public CalibrationConductivity_4000TOCVM(IPPMCertificate certificate, IProxy proxy,
            ICertificateNavigation navigation, ILanguageInstance language, string screenName,
            IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper,
            ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
        {
            // Created empty here so InitializeViewModel can add to it and so IsValid and
            // GetChildMessages work before initialization; the property is get-only and is never
            // replaced.
            CalibrationInfoData = new NamedList<GroupedRowCalibrationInfoBaseVM>();

            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;

            // Each time the user moves forward from this screen, the certificate specification
            // re-checks its changes against this view model.
            OnMovingNext += () => CurrentCertificate.Specification.VerifyChanges(this);
            Header = new HeaderVM(this, ScreenName);
            Footer = new FooterVM(this);
        }

        /// <summary>
        /// The screen is hidden for Release maintenance and when the lookup returns null. Otherwise
        /// it is shown only if at least one model entry has a calibration test. For example, two
        /// entries whose CalibrationTests are both empty give false.
        /// </summary>
        public override bool ShouldDisplay()
        {
            if (CurrentCertificate.Customer.MaintenanceType != PRIRONOR.Certificates.PPM.Models.MaintenanceType.Release)
            {
                var tests = GetCalibrationTests(SettingName.CalibrationConductivity, General, CurrentCertificate.Device.Model,
                    CurrentCertificate.Customer.MaintenanceType);
                if (tests == null) return false;

                return tests.SelectMany(t => t.CalibrationTests).Any();
            }

            return false;
        }

        /// <summary>
        /// The two branches below use exactly complementary conditions, so exactly one of them
        /// fills CalibrationInfoData. A resumed certificate whose calibration is not TOC_Full, or
        /// whose test is another subtype, falls through to the lookup branch.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            var calibration = CurrentCertificate.Calibration as CalibrationData.CalibrationData_TOC_Full;
            var conduct_4000Toc = calibration?.ConductivityTOCTest as ConductivityTOCTest_4000TOC;

            if (CurrentCertificate.IsResumed && conduct_4000Toc != null)
            {
                // Restores this view model's own values from the saved test before the rows are
                // rebuilt.
                _mapper.Map(conduct_4000Toc, this);
                // Each saved info is mapped onto a fresh row view model made by the factory with
                // CalibrationConductivity as its section argument. A null saved list yields no
                // rows rather than throwing. Rows are then grouped by the Section each row view
                // model reports, giving one group per distinct section.
                CalibrationInfoData.AddRange(
                    (conduct_4000Toc.ConductivityCalibrationInfoData?
                        .Select(si => _mapper.Map<CalibrationInfoBase, CalibrationInfoBaseVM>(si,
                            _screenChildFactory.CreateCalibrationInfo(this, si, CalibrationConductivity)))
                    ?? Enumerable.Empty<CalibrationInfoBaseVM>())
                        .GroupBy(grp => grp.Section)
                        .Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)));
            }
            if (!CurrentCertificate.IsResumed || conduct_4000Toc == null)
            {
                // Uses the SelectMany overload with a result selector so that each test keeps its
                // parent model entry, whose Section is passed to the factory. For example, an
                // entry with three tests produces three rows sharing that entry's section. A null
                // lookup result yields no groups.
                CalibrationInfoData.AddRange((GetCalibrationTests(SettingName.CalibrationConductivity, General, CurrentCertificate.Device.Model,
                        CurrentCertificate.Customer.MaintenanceType) ?? Enumerable.Empty<CalibrationModelType>()).SelectMany(m => m.CalibrationTests,
                        (m, t) => _mapper.Map<CalibrationTest, CalibrationInfoBaseVM>(t,
                            _screenChildFactory.CreateCalibrationInfo(this, t, m.Section)))
                    .GroupBy(grp => grp.Section)
                    .Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)));
            }
            // Runs after both branches, so a date restored by the mapper is kept. Only a date that
            // is still null defaults to the current local time.
            NextCalibration = NextCalibration ?? DateTime.Now;
            // Groups are initialized only after all of them have been added to the list.
            foreach (var item in CalibrationInfoData)
            {
                item.InitializeViewModel();
            }
        }

        /// <summary>
        /// Flattens the messages of every group, in list order, into one sequence for the base
        /// class.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return CalibrationInfoData.SelectMany(sp => sp.Messages);
        }

        /// <summary>
        /// Reuses the certificate's calibration when it is already TOC_Full; otherwise a new one
        /// from the factory is stored on the certificate, replacing whatever was there. The
        /// conductivity test itself is always a fresh object mapped from this view model, so the
        /// previous test object is discarded on every save.
        /// </summary>
        protected override void Save()
        {
            var calibration = CurrentCertificate.Calibration as CalibrationData.CalibrationData_TOC_Full
                              ?? _certificateDataFactory.CreateCalibrationDataFor_TocFull();
            CurrentCertificate.Calibration = calibration;
            var conduct_4000Toc = _mapper.Map<CalibrationConductivity_4000TOCVM, ConductivityTOCTest_4000TOC> (this, _certificateDataFactory.CreateConductivityTocTestFor_4000Toc());

            calibration.ConductivityTOCTest = conduct_4000Toc;
            // Emptied before filling so the list holds exactly the current rows, whatever the
            // newly created test or the mapping left in it.
            conduct_4000Toc.ConductivityCalibrationInfoData.Clear();
            // Rows are written in group order and then row order within each group, each converted
            // by its own ToModel.
            conduct_4000Toc.ConductivityCalibrationInfoData.AddRange(CalibrationInfoData.SelectMany(grp => grp.CalibrationInfoData).Select(si => si.ToModel()));

            // Each model value that is not null gets the standard .NET fixed-point format string
            // with four decimals; where that string is applied, 1.5 renders as 1.5000. Null values
            // are skipped rather than given a format.
            if (conduct_4000Toc.LampHoursRemaining != null)
                conduct_4000Toc.LampHoursRemaining.Format = "F4";
            if (conduct_4000Toc.ConductivityCalibrationAdderC1Value != null)
                conduct_4000Toc.ConductivityCalibrationAdderC1Value.Format = "F4";
            if (conduct_4000Toc.ConductivityCalibrationMultC1Value != null)
                conduct_4000Toc.ConductivityCalibrationMultC1Value.Format = "F4";
            if (conduct_4000Toc.ConductivityVerificationAdderC1Value != null)
                conduct_4000Toc.ConductivityVerificationAdderC1Value.Format = "F4";
            if (conduct_4000Toc.ConductivityVerificationAdderC2Value != null)
                conduct_4000Toc.ConductivityVerificationAdderC2Value.Format = "F4";
            if (conduct_4000Toc.ConductivityVerificationMultC1Value != null)
                conduct_4000Toc.ConductivityVerificationMultC1Value.Format = "F4";
            if (conduct_4000Toc.ConductivityVerificationMultC2Value != null)
                conduct_4000Toc.ConductivityVerificationMultC2Value.Format = "F4";
            if (conduct_4000Toc.TOCCalibrationAdderA1Value != null)
                conduct_4000Toc.TOCCalibrationAdderA1Value.Format = "F4";
            if (conduct_4000Toc.TOCCalibrationAdderA2Value != null)
                conduct_4000Toc.TOCCalibrationAdderA2Value.Format = "F4";
            if (conduct_4000Toc.TOCCalibrationAdderA3Value != null)
                conduct_4000Toc.TOCCalibrationAdderA3Value.Format = "F4";
            if (conduct_4000Toc.TOCCalibrationMultM1Value != null)
                conduct_4000Toc.TOCCalibrationMultM1Value.Format = "F4";
            if (conduct_4000Toc.TOCCalibrationMultM2Value != null)
                conduct_4000Toc.TOCCalibrationMultM2Value.Format = "F4";
            if (conduct_4000Toc.TOCCalibrationMultM3Value != null)
                conduct_4000Toc.TOCCalibrationMultM3Value.Format = "F4";
            if (conduct_4000Toc.TOCVerificationAdderA1Value != null)
                conduct_4000Toc.TOCVerificationAdderA1Value.Format = "F4";
            if (conduct_4000Toc.TOCVerificationAdderA2Value != null)
                conduct_4000Toc.TOCVerificationAdderA2Value.Format = "F4";
            if (conduct_4000Toc.TOCVerificationAdderA3Value != null)
                conduct_4000Toc.TOCVerificationAdderA3Value.Format = "F4";
            if (conduct_4000Toc.TOCVerificationMultM1Value != null)
                conduct_4000Toc.TOCVerificationMultM1Value.Format = "F4";
            if (conduct_4000Toc.TOCVerificationMultM2Value != null)
                conduct_4000Toc.TOCVerificationMultM2Value.Format = "F4";
            if (conduct_4000Toc.TOCVerificationMultM3Value != null)
                conduct_4000Toc.TOCVerificationMultM3Value.Format = "F4";
            // Runs last, so the base save sees the certificate already filled in.
            base.Save();
        }

        #region Properties

        #region Calibration Infos

        /// <summary>
        /// Holds one group per distinct row Section, in the order in which GroupBy first meets each
        /// section.
        /// </summary>
        public NamedList<GroupedRowCalibrationInfoBaseVM> CalibrationInfoData { get; }

        #endregion Calibration Infos

        #region Validation

        /// <summary>
        /// The screen is valid only if the base rules pass and every group is valid. With no
        /// groups, All returns true, so validity rests on the base alone.
        /// </summary>
        public override bool IsValid => base.IsValid && CalibrationInfoData.All(i => i.IsValid);

        #endregion Validation

        #region Data Property

        private decimal? _lampHoursRemaining;

        /// <summary>
        /// Raises a change notification only when the value actually changes. Nullable equality
        /// treats null and null as equal, so clearing an already empty value raises nothing.
        /// </summary>
        public decimal? LampHoursRemaining
        {
            get => _lampHoursRemaining;
            set
            {
                if (_lampHoursRemaining == value) return;
                _lampHoursRemaining = value;
                RaisePropertyChanged();
            }
        }

        private decimal? _conductivityCalibrationMultC1Value;
        /// <summary>
        /// Value named like its conductivity calibration counterpart on the model; Save gives that
        /// model property the four-decimal format when it is not null.
        /// </summary>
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

        /// <summary>
        /// Verification counterparts for C1 and C2 follow the same notify-on-change pattern, and
        /// the same-named model values get the same format in Save.
        /// </summary>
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
        /// The TOC calibration multipliers M1 to M3 and adders A1 to A3 below share one pattern: a
        /// backing field, notification only on a real change, and a same-named model property
        /// formatted in Save.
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

        /// <summary>
        /// The TOC verification values mirror the calibration ones and follow the same pattern.
        /// </summary>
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

        private IndicationResult _testResult;

        /// <summary>
        /// Not among the values Save formats. On resume it is restored only if the mapper copies
        /// it, since nothing in this class sets it directly.
        /// </summary>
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

        private DateTime? _nextCalibration;

        /// <summary>
        /// InitializeViewModel sets this to the current time when it is still null after loading.
        /// Lifted equality compares the full DateTime value, so re-assigning the same instant
        /// raises no notification.
        /// </summary>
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
        #endregion Data Property

        #endregion Properties
    }
}

/*
 * Backs one certificate screen that holds nullable decimal calibration and verification
 * coefficients, a lamp-hours value, a test result, a next-calibration date and a list of
 * calibration-info rows grouped by section. ShouldDisplay decides from settings whether the screen
 * appears for the device model and maintenance type. InitializeViewModel fills the view model
 * either from a resumed certificate's saved test or from the configured calibration tests. Save
 * maps everything back into a new test model inside the certificate's calibration data. IsValid
 * and GetChildMessages combine this view model's state with that of every row group.
 */
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.Utils;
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
using PRIRONOR.TypeMapping;
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.WPF.Core.DataModels;
using NorreRo.PPM.Helpers;

namespace NorreRo.PPM.ViewModels.Calibration
{
    /// <summary>
    /// Screen view model bound to an IPPMCertificate; the constructor must run first because it
    /// creates the row list that InitializeViewModel, Save and IsValid all use.
    /// </summary>
    public class CalibrationConductivity_4000TOCeVM : BaseVM<IPPMCertificate>
    {
        /// <summary>
        /// Builds the row and group view models in InitializeViewModel; the mapper then fills each
        /// row.
        /// </summary>
        private readonly IScreenChildFactory _screenChildFactory;
        /// <summary>
        /// Returns true only when the customer has a maintenance type other than None and the
        /// settings yield at least one test across all returned model types. For example, model
        /// types holding 0 and 3 tests give 3 flattened tests, so the result is true. Null settings
        /// or all-empty model types hide the screen.
        /// </summary>
        public override bool ShouldDisplay()
        {
            if (CurrentCertificate.Customer.MaintenanceType != MaintenanceType.None)
            {
                var modelTypes =
                    PPMSettings.GetCalibrationTests(SettingName.CalibrationConductivity,
                        SettingType.General, CurrentCertificate.Device.Model,
                        CurrentCertificate.Customer.MaintenanceType);

                if (modelTypes == null)
                {
                    return false;
                }

                return modelTypes.SelectMany(t => t.CalibrationTests).Any();
            }
            return false;
        }
        
        /// <summary>
        /// Base initialization runs first, then the rows are loaded. Finally each group initializes
        /// itself.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // The cast gives null when no calibration data exists or it is of another type, and
            // the ?. then leaves contd null as well, which sends control to the settings branch
            // below.
            var calData = CurrentCertificate.Calibration as PRIRONOR.Certificates.PPM.Models.CalibrationData.CalibrationData_TOC_Full;
            var contd = calData?.ConductivityTOCTest as ConductivityTOCTest_4000TOCe;

            // Resumed path: the mapper copies the saved test's values onto this view model, then
            // each saved info record becomes a row view model and the rows are grouped by their
            // Section.
            if (CurrentCertificate.IsResumed && contd != null)
            {
                _mapper.Map(contd, this);
                // When the saved info list is null, the empty fallback produces no groups instead
                // of throwing. Rows here are created with SettingName.CalibrationConductivity,
                // while the settings branch passes each model type's Section.
                CalibrationInfoData.AddRange(
                    (contd.ConductivityCalibrationInfoData?.Select(si => _mapper.Map<CalibrationInfoBase, CalibrationInfoBaseVM>(si, _screenChildFactory.CreateCalibrationInfo(this, si, SettingName.CalibrationConductivity))) ??
                            Enumerable.Empty<CalibrationInfoBaseVM>())
                        .GroupBy(grp => grp.Section)
                        .Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp))
                );
            }
            // This condition is the exact negation of the one above, so exactly one of the two
            // branches adds rows.
            if (!CurrentCertificate.IsResumed || contd == null)
            {
                // Each CalibrationTest of each configured model type is mapped to a row created
                // for that model type's Section. The rows are then grouped by the row's own
                // Section property. Null settings give no groups.
                CalibrationInfoData.AddRange((PPMSettings.GetCalibrationTests(SettingName.CalibrationConductivity,
                        SettingType.General, CurrentCertificate.Device.Model,
                        CurrentCertificate.Customer.MaintenanceType) ?? Enumerable.Empty<CalibrationModelType>())
                    .SelectMany(m => m.CalibrationTests, (m, t) => _mapper.Map<CalibrationTest, CalibrationInfoBaseVM>(t, _screenChildFactory.CreateCalibrationInfo(this, t, m.Section)))
                    .GroupBy(grp => grp.Section)
                    .Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)));
            }

            // Sets the current time only when nothing was restored, so a resumed date is kept.
            NextCalibration = NextCalibration ?? DateTime.Now;

            // Runs after all groups are added, so each group initializes with its complete set of
            // rows.
            foreach (var infoData in CalibrationInfoData)
            {
                infoData.InitializeViewModel();
            }
        }

        /// <summary>
        /// Flattens the messages of every row group; this override adds no messages of its own.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return
                CalibrationInfoData.SelectMany(sp => sp.Messages);
        }

        /// <summary>
        /// Writes the screen state into the certificate. Values are mapped first, then the rows,
        /// then the formats are set, and base.Save runs last on the finished model.
        /// </summary>
        protected override void Save()
        {
            // Reuses existing full-TOC calibration data or creates new data. Assigning it back
            // makes sure newly created data is attached to the certificate.
            var calData = CurrentCertificate.Calibration as CalibrationData_TOC_Full ??
                          _certificateDataFactory.CreateCalibrationDataFor_TocFull();
            CurrentCertificate.Calibration = calData;
            // A fresh test model from the factory is filled by the mapper from this view model and
            // replaces any previous test object instead of updating it.
            var contd = _mapper.Map<CalibrationConductivity_4000TOCeVM, ConductivityTOCTest_4000TOCe>(this, _certificateDataFactory.CreateConductivityTocTestFor_4000Toce());
            calData.ConductivityTOCTest = contd;
            // Clearing first leaves the list holding exactly the current rows, whatever the
            // factory or mapper placed there.
            contd.ConductivityCalibrationInfoData.Clear();
            contd.ConductivityCalibrationInfoData.AddRange(CalibrationInfoData.SelectMany(grp => grp.CalibrationInfoData)
                .Select(si => si.ToModel()));
            // Each numeric value of the saved test gets the "F4" format, which in .NET fixed-point
            // formatting shows four decimals, so 1.5 appears as 1.5000.
            contd.LampHoursRemaining.TrySetFormat("F4");
            contd.ConductivityCalibrationAdderC1Value.TrySetFormat("F4");
            contd.ConductivityCalibrationMultC1Value.TrySetFormat("F4");
            contd.ConductivityVerificationAdderC1Value.TrySetFormat("F4");
            contd.ConductivityVerificationAdderC2Value.TrySetFormat("F4");
            contd.ConductivityVerificationMultC1Value.TrySetFormat("F4");
            contd.ConductivityVerificationMultC2Value.TrySetFormat("F4");
            contd.TOCCalibrationAdderA1Value.TrySetFormat("F4");
            contd.TOCCalibrationAdderA2Value.TrySetFormat("F4");
            contd.TOCCalibrationMultM1Value.TrySetFormat("F4");
            contd.TOCCalibrationMultM2Value.TrySetFormat("F4");
            contd.TOCVerificationAdderA1Value.TrySetFormat("F4");
            contd.TOCVerificationAdderA2Value.TrySetFormat("F4");
            contd.TOCVerificationMultM1Value.TrySetFormat("F4");
            contd.TOCVerificationMultM2Value.TrySetFormat("F4");
            base.Save();
        }

        /// <summary>
        /// Valid only when the base is valid and every group is valid; with no groups, All returns
        /// true and only the base check counts.
        /// </summary>
        public override bool IsValid
        {
            get { return base.IsValid && CalibrationInfoData.All(i => i.IsValid); }
        }


        /// <summary>
        /// Creates the row list before anything else, stores the mapper and factories, and builds
        /// the header and footer around this view model.
        /// </summary>
        public CalibrationConductivity_4000TOCeVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
        {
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

        /// <summary>
        /// Getter-only, so the collection instance never changes; InitializeViewModel only adds
        /// groups to it, and Save reads every row through it.
        /// </summary>
        public NamedList<GroupedRowCalibrationInfoBaseVM> CalibrationInfoData { get; }

        #region Fields
        private readonly ITypeMapper _mapper;
        /// <summary>
        /// Backing fields for the bound properties. The mapper reads and writes them through the
        /// properties when loading and saving.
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
        private decimal? _tOCCalibrationAdderA1Value;
        private decimal? _tOCCalibrationAdderA2Value;
        private decimal? _tOCVerificationMultM1Value;
        private decimal? _tOCVerificationMultM2Value;
        private decimal? _tOCVerificationAdderA1Value;
        private decimal? _tOCVerificationAdderA2Value;
        private IndicationResult _testResult;
        private DateTime? _nextCalibration;
        private readonly ICertificateDataFactory _certificateDataFactory;
        #endregion

        #region Properties

        /// <summary>
        /// Each setter below follows one pattern: an equal value, including null compared with
        /// null, returns early without notifying. Setting 12.5 twice therefore raises a single
        /// change notification.
        /// </summary>
        public decimal? LampHoursRemaining
        {
            get { return _lampHoursRemaining; }
            set
            {
                if (_lampHoursRemaining == value)
                {
                    return;
                }
                _lampHoursRemaining = value;
                RaisePropertyChanged(() => LampHoursRemaining);
            }
        }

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
                RaisePropertyChanged(() => ConductivityCalibrationMultC1Value);
            }
        }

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
                RaisePropertyChanged(() => ConductivityCalibrationAdderC1Value);
            }
        }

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
                RaisePropertyChanged(() => ConductivityVerificationMultC1Value);
            }
        }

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
                RaisePropertyChanged(() => ConductivityVerificationAdderC1Value);
            }
        }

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
                RaisePropertyChanged(() => ConductivityVerificationMultC2Value);
            }
        }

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
                RaisePropertyChanged(() => ConductivityVerificationAdderC2Value);
            }
        }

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
                RaisePropertyChanged(() => TOCCalibrationMultM1Value);
            }
        }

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
                RaisePropertyChanged(() => TOCCalibrationMultM2Value);
            }
        }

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
                RaisePropertyChanged(() => TOCCalibrationAdderA1Value);
            }
        }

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
                RaisePropertyChanged(() => TOCCalibrationAdderA2Value);
            }
        }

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
                RaisePropertyChanged(() => TOCVerificationMultM1Value);
            }
        }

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
                RaisePropertyChanged(() => TOCVerificationMultM2Value);
            }
        }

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
                RaisePropertyChanged(() => TOCVerificationAdderA1Value);
            }
        }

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
                RaisePropertyChanged(() => TOCVerificationAdderA2Value);
            }
        }

        /// <summary>
        /// Uses the == operator of IndicationResult to skip unchanged values before notifying the
        /// view.
        /// </summary>
        public IndicationResult TestResult
        {
            get { return _testResult; }
            set
            {
                if (_testResult == value) { return; }
                _testResult = value;
                RaisePropertyChanged(() => TestResult);
            }
        }

        /// <summary>
        /// The next time this device should be calibrated
        /// </summary>
        public DateTime? NextCalibration
        {
            get { return _nextCalibration; }
            set
            {
                // A null value left here is replaced with the current time by InitializeViewModel.
                if (_nextCalibration == value) { return; }
                _nextCalibration = value;
                RaisePropertyChanged(() => NextCalibration);
            }
        }

        #endregion
    }
}

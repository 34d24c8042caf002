/*
 * Holds the values of a conductivity and TOC calibration screen and moves them between the screen
 * and the certificate's calibration data. InitializeViewModel fills the grouped calibration-info
 * rows, either from a saved test on a resumed certificate or from the calibration tests
 * PPMSettings lists for the device model and maintenance type. It then sets the next calibration
 * date and the factor count and initializes each group. Save works in the opposite direction: it
 * builds a new test from this view model and its rows. IsValid and GetChildMessages both read the
 * same groups, so they only mean something after InitializeViewModel has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.Helpers;
using NorreRo.PPM.LookupFiles;
using NorreRo.PPM.ViewModels.Calibration.CalibrationInfo;
using NorreRo.PPM.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using PRIRONOR.Certificates.PPM.Models.ConductivityTOCTest;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.TypeMapping;
using Message = NorreRo.Core.Models.Message;

namespace NorreRo.PPM.ViewModels.Calibration
{
    /// <summary>
    /// Screen view model for one certificate, holding the conductivity and TOC slope and offset
    /// values, the lamp hours, the test result, the next calibration date and the grouped
    /// calibration-info rows.
    /// </summary>
    public class CalibrationConductivity_6000TOCiVM : BaseVM<IPPMCertificate>
    {
        /// <summary>
        /// Builds each calibration-info row view model and each group of rows, in both the resumed
        /// path and the fresh path of InitializeViewModel.
        /// </summary>
        private readonly IScreenChildFactory _screenChildFactory;
        /// <summary>
        /// Used in both directions: InitializeViewModel maps a saved test onto this view model, and
        /// Save maps this view model onto a newly created test.
        /// </summary>
        private readonly ITypeMapper _mapper;
        /// <summary>
        /// Supplies the full TOC calibration data when the certificate has none of that type, and
        /// supplies a new test object on every Save.
        /// </summary>
        private readonly ICertificateDataFactory _certificateDataFactory;
        /// <summary>
        /// Backing field for LampHoursRemaining; nullable, so it stays null until a saved test is
        /// mapped in or the screen sets it.
        /// </summary>
        private decimal? _lampHoursRemaining;
        /// <summary>
        /// Default lower bound of -9999 exposed through LampHoursRemainingMin; nothing in this
        /// class checks LampHoursRemaining against it or against the upper bound.
        /// </summary>
        private decimal _lampHoursRemainingMin = -9999;
        private decimal _lampHoursRemainingMax = 9999;
        /// <summary>
        /// Conductivity values are nullable and start as null. Calibration has only a C1 slope and
        /// offset, while verification has C1 and C2 pairs.
        /// </summary>
        private decimal? _conductivityCalibrationSlopeC1Value;
        private decimal? _conductivityCalibrationOffsetC1Value;
        private decimal? _conductivityVerificationSlopeC1Value;
        private decimal? _conductivityVerificationOffsetC1Value;
        private decimal? _conductivityVerificationSlopeC2Value;
        private decimal? _conductivityVerificationOffsetC2Value;
        /// <summary>
        /// TOC values come in three numbered slope and offset sets (S1 to S3 and O1 to O3), one
        /// block for calibration and one for verification. Each value stays null until it is mapped
        /// or set.
        /// </summary>
        private decimal? _tOCCalibrationSlopeS1Value;
        private decimal? _tOCCalibrationSlopeS2Value;
        private decimal? _tOCCalibrationSlopeS3Value;
        private decimal? _tOCCalibrationOffsetO1Value;
        private decimal? _tOCCalibrationOffsetO2Value;
        private decimal? _tOCCalibrationOffsetO3Value;
        private decimal? _tOCVerificationSlopeS1Value;
        private decimal? _tOCVerificationSlopeS2Value;
        private decimal? _tOCVerificationSlopeS3Value;
        private decimal? _tOCVerificationOffsetO1Value;
        private decimal? _tOCVerificationOffsetO2Value;
        private decimal? _tOCVerificationOffsetO3Value;
        private PRIRONOR.Certificates.Common.Models.IndicationResult _testResult;
        /// <summary>
        /// Stays null until InitializeViewModel either keeps a date mapped from a resumed test or
        /// falls back to the current time.
        /// </summary>
        private DateTime? _nextCalibration;
        /// <summary>
        /// The default of Three only holds until InitializeViewModel replaces it from the
        /// customer's calibration type.
        /// </summary>
        private EnabledFactors _numberOfFactors = EnabledFactors.Three;

        public CalibrationConductivity_6000TOCiVM(
            IPPMCertificate certificate,
            IProxy proxy,
            ICertificateNavigation navigation,
            ILanguageInstance language,
            string screenName,
            IDateTimeFormatProvider dateTimeFormatProvider,
            ITypeMapper mapper,
            ICertificateDataFactory certificateDataFactory,
            IScreenChildFactory screenChildFactory
        )
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
        {
            // Each injected dependency is checked here, so a missing one fails at construction
            // rather than later inside InitializeViewModel or Save.
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _certificateDataFactory = certificateDataFactory
                                      ?? throw new ArgumentNullException(nameof(certificateDataFactory));
            _screenChildFactory = screenChildFactory ?? throw new ArgumentNullException(nameof(screenChildFactory));

            // Created empty here and filled only by InitializeViewModel. Until then IsValid gets
            // true from the rows, because All over an empty list is true, and GetChildMessages
            // yields nothing.
            CalibrationInfoData = new NamedList<GroupedRowCalibrationInfoBaseVM>();

            // Whenever the user moves on to the next screen, the certificate's specification is
            // asked to check this view model for changes.
            OnMovingNext += () => CurrentCertificate.Specification.VerifyChanges(this);

            Header = new HeaderVM(this, ScreenName);
            Footer = new FooterVM(this);
        }


        /// <summary>
        /// The screen is shown only for a maintenance type other than PPM, and only when the
        /// settings hold at least one calibration test across all model entries. For example, two
        /// entries that both have empty CalibrationTests give an empty SelectMany, so Any is false
        /// and the screen is hidden.
        /// </summary>
        public override bool ShouldDisplay()
        {
            if (CurrentCertificate.Customer.MaintenanceType != PRIRONOR.Certificates.PPM.Models.MaintenanceType.PPM)
            {
                var calibrations = PPMSettings.GetCalibrationTests(
                    SettingName.CalibrationConductivity, SettingType.General,
                    CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType);
                // When the settings return null, the null-conditional chain yields a null bool?,
                // and comparing that with true gives false rather than throwing.
                return calibrations?.SelectMany(t => t.CalibrationTests)
                    .Any()
                       == true;
            }

            return false;
        }

        public override void InitializeViewModel()
        {
            // The base initialization runs first, before any rows are added.
            base.InitializeViewModel();
            // This is null when the calibration data is not CalibrationData_TOC_Full or when its
            // test is not the ConductivityTOCTest_6000TOCi type. The null sends initialization
            // down the fresh path below.
            var conductivityTocTest =
                (CurrentCertificate.Calibration as PRIRONOR.Certificates.PPM.Models.CalibrationData.CalibrationData_TOC_Full)
                ?.ConductivityTOCTest as ConductivityTOCTest_6000TOCi;

            // The resumed path copies the saved test's values onto this view model. It then
            // rebuilds the rows from the test's saved ConductivityCalibrationInfoData, and a null
            // list gives no rows.
            if (CurrentCertificate.IsResumed && conductivityTocTest != null)
            {
                _mapper.Map(conductivityTocTest, this);

                // Each saved info item is mapped onto a row created under
                // SettingName.CalibrationConductivity. The rows are then grouped by the Section
                // each row carries, giving one group per distinct section in order of first
                // appearance.
                CalibrationInfoData.AddRange(
                    (conductivityTocTest.ConductivityCalibrationInfoData?.Select(
                        si => _mapper.Map<CalibrationInfoBase, CalibrationInfoBaseVM>
                            (si, _screenChildFactory.CreateCalibrationInfo(this, si, SettingName.CalibrationConductivity))) ??
                    Enumerable.Empty<CalibrationInfoBaseVM>())
                        .GroupBy(grp => grp.Section)
                        .Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)));
            }

            // This is the exact negation of the condition above, so exactly one of the two paths
            // fills CalibrationInfoData.
            if (!CurrentCertificate.IsResumed || conductivityTocTest == null)
            {
                // The fresh path creates one row for each test of each model entry and gives it
                // that entry's Section. For example, entry A with two tests and entry B with one
                // test give three rows, which form two groups if A and B have different sections.
                // A null settings result gives no rows.
                CalibrationInfoData.AddRange(
                    (PPMSettings.GetCalibrationTests(
                            SettingName.CalibrationConductivity, SettingType.General,
                            CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType) ??
                     Enumerable.Empty<CalibrationModelType>())
                               .SelectMany(
                                   m => m.CalibrationTests, (m, t) => _mapper.Map<CalibrationTest, CalibrationInfoBaseVM>
                                       (t, _screenChildFactory.CreateCalibrationInfo(this, t, m.Section)))
                               .GroupBy(grp => grp.Section)
                               .Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(
                                       this, grp.Key, grp)));
            }
            // A date mapped from a resumed test is kept, and only a missing date is replaced with
            // the current local time.
            NextCalibration = NextCalibration ?? DateTime.Now;

            // One_Factor maps to One and Two_Factor maps to Two. Any other type, or a null
            // Customer, gives Three. Because this runs after the mapping, the customer's setting
            // replaces whatever value the mapping left.
            NumberOfFactors = CurrentCertificate.Customer?.CalibrationType == PRIRONOR.Certificates.PPM.Models.CalibrationType.One_Factor
                ? EnabledFactors.One
                : CurrentCertificate.Customer?.CalibrationType == PRIRONOR.Certificates.PPM.Models.CalibrationType.Two_Factor ? EnabledFactors.Two : EnabledFactors.Three;

            // The groups are initialized only after all of them have been added, whichever path
            // created them.
            foreach (var calibrationInfoData in CalibrationInfoData)
                calibrationInfoData.InitializeViewModel();
        }

        /// <summary>
        /// Flattens the messages of every group into one sequence, in group order.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return CalibrationInfoData.SelectMany(sp => sp.Messages);
        }

        public NamedList<GroupedRowCalibrationInfoBaseVM> CalibrationInfoData { get; }

        /// <summary>
        /// Like the other value setters here, it returns early on an equal value, so setting the
        /// same value twice raises no change notification.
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
                RaisePropertyChanged(nameof(LampHoursRemaining));
            }
        }

        /// <summary>
        /// Bounds exposed for binding; changing them does not change or revalidate
        /// LampHoursRemaining in this class.
        /// </summary>
        public decimal LampHoursRemainingMin
        {
            get { return _lampHoursRemainingMin; }
            set { Set(ref _lampHoursRemainingMin, value, nameof(LampHoursRemainingMin)); }
        }

        public decimal LampHoursRemainingMax
        {
            get { return _lampHoursRemainingMax; }
            set { Set(ref _lampHoursRemainingMax, value, nameof(LampHoursRemainingMax)); }
        }

        /// <summary>
        /// From here through TOCVerificationOffsetO3Value, each property follows the same
        /// compare-then-notify pattern over its nullable field. Save formats each of them to four
        /// decimals on the saved test.
        /// </summary>
        public decimal? ConductivityCalibrationSlopeC1Value
        {
            get { return _conductivityCalibrationSlopeC1Value; }
            set
            {
                if (_conductivityCalibrationSlopeC1Value == value)
                {
                    return;
                }

                _conductivityCalibrationSlopeC1Value = value;
                RaisePropertyChanged(nameof(ConductivityCalibrationSlopeC1Value));
            }
        }

        public decimal? ConductivityCalibrationOffsetC1Value
        {
            get { return _conductivityCalibrationOffsetC1Value; }
            set
            {
                if (_conductivityCalibrationOffsetC1Value == value)
                {
                    return;
                }

                _conductivityCalibrationOffsetC1Value = value;
                RaisePropertyChanged(nameof(ConductivityCalibrationOffsetC1Value));
            }
        }

        public decimal? ConductivityVerificationSlopeC1Value
        {
            get { return _conductivityVerificationSlopeC1Value; }
            set
            {
                if (_conductivityVerificationSlopeC1Value == value)
                {
                    return;
                }

                _conductivityVerificationSlopeC1Value = value;
                RaisePropertyChanged(nameof(ConductivityVerificationSlopeC1Value));
            }
        }

        public decimal? ConductivityVerificationOffsetC1Value
        {
            get { return _conductivityVerificationOffsetC1Value; }
            set
            {
                if (_conductivityVerificationOffsetC1Value == value)
                {
                    return;
                }

                _conductivityVerificationOffsetC1Value = value;
                RaisePropertyChanged(nameof(ConductivityVerificationOffsetC1Value));
            }
        }

        public decimal? ConductivityVerificationSlopeC2Value
        {
            get { return _conductivityVerificationSlopeC2Value; }
            set
            {
                if (_conductivityVerificationSlopeC2Value == value)
                {
                    return;
                }

                _conductivityVerificationSlopeC2Value = value;
                RaisePropertyChanged(nameof(ConductivityVerificationSlopeC2Value));
            }
        }

        public decimal? ConductivityVerificationOffsetC2Value
        {
            get { return _conductivityVerificationOffsetC2Value; }
            set
            {
                if (_conductivityVerificationOffsetC2Value == value)
                {
                    return;
                }

                _conductivityVerificationOffsetC2Value = value;
                RaisePropertyChanged(nameof(ConductivityVerificationOffsetC2Value));
            }
        }

        /// <summary>
        /// The TOC calibration slopes S1 to S3 and offsets O1 to O3 follow, and after them the
        /// matching verification set.
        /// </summary>
        public decimal? TOCCalibrationSlopeS1Value
        {
            get { return _tOCCalibrationSlopeS1Value; }
            set
            {
                if (_tOCCalibrationSlopeS1Value == value)
                {
                    return;
                }

                _tOCCalibrationSlopeS1Value = value;
                RaisePropertyChanged(nameof(TOCCalibrationSlopeS1Value));
            }
        }

        public decimal? TOCCalibrationSlopeS2Value
        {
            get { return _tOCCalibrationSlopeS2Value; }
            set
            {
                if (_tOCCalibrationSlopeS2Value == value)
                {
                    return;
                }

                _tOCCalibrationSlopeS2Value = value;
                RaisePropertyChanged(nameof(TOCCalibrationSlopeS2Value));
            }
        }

        public decimal? TOCCalibrationSlopeS3Value
        {
            get { return _tOCCalibrationSlopeS3Value; }
            set
            {
                if (_tOCCalibrationSlopeS3Value == value)
                {
                    return;
                }

                _tOCCalibrationSlopeS3Value = value;
                RaisePropertyChanged(nameof(TOCCalibrationSlopeS3Value));
            }
        }

        public decimal? TOCCalibrationOffsetO1Value
        {
            get { return _tOCCalibrationOffsetO1Value; }
            set
            {
                if (_tOCCalibrationOffsetO1Value == value)
                {
                    return;
                }

                _tOCCalibrationOffsetO1Value = value;
                RaisePropertyChanged(nameof(TOCCalibrationOffsetO1Value));
            }
        }

        public decimal? TOCCalibrationOffsetO2Value
        {
            get { return _tOCCalibrationOffsetO2Value; }
            set
            {
                if (_tOCCalibrationOffsetO2Value == value)
                {
                    return;
                }

                _tOCCalibrationOffsetO2Value = value;
                RaisePropertyChanged(nameof(TOCCalibrationOffsetO2Value));
            }
        }

        public decimal? TOCCalibrationOffsetO3Value
        {
            get { return _tOCCalibrationOffsetO3Value; }
            set
            {
                if (_tOCCalibrationOffsetO3Value == value)
                {
                    return;
                }

                _tOCCalibrationOffsetO3Value = value;
                RaisePropertyChanged(nameof(TOCCalibrationOffsetO3Value));
            }
        }

        public decimal? TOCVerificationSlopeS1Value
        {
            get { return _tOCVerificationSlopeS1Value; }
            set
            {
                if (_tOCVerificationSlopeS1Value == value)
                {
                    return;
                }

                _tOCVerificationSlopeS1Value = value;
                RaisePropertyChanged(nameof(TOCVerificationSlopeS1Value));
            }
        }

        public decimal? TOCVerificationSlopeS2Value
        {
            get { return _tOCVerificationSlopeS2Value; }
            set
            {
                if (_tOCVerificationSlopeS2Value == value)
                {
                    return;
                }

                _tOCVerificationSlopeS2Value = value;
                RaisePropertyChanged(nameof(TOCVerificationSlopeS2Value));
            }
        }

        public decimal? TOCVerificationSlopeS3Value
        {
            get { return _tOCVerificationSlopeS3Value; }
            set
            {
                if (_tOCVerificationSlopeS3Value == value)
                {
                    return;
                }

                _tOCVerificationSlopeS3Value = value;
                RaisePropertyChanged(nameof(TOCVerificationSlopeS3Value));
            }
        }

        public decimal? TOCVerificationOffsetO1Value
        {
            get { return _tOCVerificationOffsetO1Value; }
            set
            {
                if (_tOCVerificationOffsetO1Value == value)
                {
                    return;
                }

                _tOCVerificationOffsetO1Value = value;
                RaisePropertyChanged(nameof(TOCVerificationOffsetO1Value));
            }
        }

        public decimal? TOCVerificationOffsetO2Value
        {
            get { return _tOCVerificationOffsetO2Value; }
            set
            {
                if (_tOCVerificationOffsetO2Value == value)
                {
                    return;
                }

                _tOCVerificationOffsetO2Value = value;
                RaisePropertyChanged(nameof(TOCVerificationOffsetO2Value));
            }
        }

        public decimal? TOCVerificationOffsetO3Value
        {
            get { return _tOCVerificationOffsetO3Value; }
            set
            {
                if (_tOCVerificationOffsetO3Value == value)
                {
                    return;
                }

                _tOCVerificationOffsetO3Value = value;
                RaisePropertyChanged(nameof(TOCVerificationOffsetO3Value));
            }
        }

        /// <summary>
        /// Overall indication result of the test; it is carried to the saved test through the
        /// mapping in Save.
        /// </summary>
        public PRIRONOR.Certificates.Common.Models.IndicationResult TestResult
        {
            get { return _testResult; }
            set
            {
                if (_testResult == value)
                {
                    return;
                }

                _testResult = value;
                RaisePropertyChanged(nameof(TestResult));
            }
        }

        /// <summary>
        /// Nullable, but InitializeViewModel leaves it non-null.
        /// </summary>
        public DateTime? NextCalibration
        {
            get { return _nextCalibration; }
            set
            {
                if (_nextCalibration == value)
                {
                    return;
                }

                _nextCalibration = value;
                RaisePropertyChanged(nameof(NextCalibration));
            }
        }

        /// <summary>
        /// Set from the customer's calibration type during InitializeViewModel.
        /// </summary>
        public EnabledFactors NumberOfFactors
        {
            get { return _numberOfFactors; }
            set { Set(ref _numberOfFactors, value, nameof(NumberOfFactors)); }
        }

        /// <summary>
        /// Writes the screen state into the certificate before the base Save runs.
        /// </summary>
        protected override void Save()
        {
            // Existing full TOC calibration data is reused. Otherwise a new object is created,
            // which replaces calibration data of any other type.
            var calibrationDataFull = CurrentCertificate.Calibration as
                                          PRIRONOR.Certificates.PPM.Models.CalibrationData.CalibrationData_TOC_Full
                                      ?? _certificateDataFactory.CreateCalibrationDataFor_TocFull();
            CurrentCertificate.Calibration = calibrationDataFull;

            // A new test object is created on every Save and replaces the previous one, so values
            // held only by the old test are no longer referenced.
            var conductivityTOCTest =
                _mapper.Map(this, _certificateDataFactory.CreateConductivityTocTestFor_6000ToCi());
            calibrationDataFull.ConductivityTOCTest = conductivityTOCTest;
            // Clearing first keeps the row list from holding duplicates if the mapping already put
            // rows there. For example, three mapped rows plus three added rows would otherwise
            // save six.
            conductivityTOCTest.ConductivityCalibrationInfoData.Clear();
            // Flattens the groups back into one list, in group order and then row order, and
            // converts each row to its model.
            conductivityTOCTest.ConductivityCalibrationInfoData.AddRange(
                CalibrationInfoData.SelectMany(grp => grp.CalibrationInfoData)
                                   .Select(si => si.ToModel()));

            // Round to 4.
            conductivityTOCTest.LampHoursRemaining.TrySetFormat("F4");
            // F4 is the fixed-point format with four decimals, so a value of 1.23456 would be
            // shown as 1.2346.
            conductivityTOCTest.ConductivityCalibrationOffsetC1Value.TrySetFormat("F4");
            conductivityTOCTest.ConductivityCalibrationSlopeC1Value.TrySetFormat("F4");
            conductivityTOCTest.ConductivityVerificationOffsetC1Value.TrySetFormat("F4");
            conductivityTOCTest.ConductivityVerificationOffsetC2Value.TrySetFormat("F4");
            conductivityTOCTest.ConductivityVerificationSlopeC1Value.TrySetFormat("F4");
            conductivityTOCTest.ConductivityVerificationSlopeC2Value.TrySetFormat("F4");
            conductivityTOCTest.TOCCalibrationOffsetO1Value.TrySetFormat("F4");
            conductivityTOCTest.TOCCalibrationOffsetO2Value.TrySetFormat("F4");
            conductivityTOCTest.TOCCalibrationOffsetO3Value.TrySetFormat("F4");
            conductivityTOCTest.TOCCalibrationSlopeS1Value.TrySetFormat("F4");
            conductivityTOCTest.TOCCalibrationSlopeS2Value.TrySetFormat("F4");
            conductivityTOCTest.TOCCalibrationSlopeS3Value.TrySetFormat("F4");
            conductivityTOCTest.TOCVerificationOffsetO1Value.TrySetFormat("F4");
            conductivityTOCTest.TOCVerificationOffsetO2Value.TrySetFormat("F4");
            conductivityTOCTest.TOCVerificationOffsetO3Value.TrySetFormat("F4");
            conductivityTOCTest.TOCVerificationSlopeS1Value.TrySetFormat("F4");
            conductivityTOCTest.TOCVerificationSlopeS2Value.TrySetFormat("F4");
            conductivityTOCTest.TOCVerificationSlopeS3Value.TrySetFormat("F4");

            // The base Save runs last, after the certificate already holds the new calibration
            // data and test.
            base.Save();
        }

        /// <summary>
        /// Valid only when the base checks pass and every group is valid. The base is checked
        /// first, so the groups are not checked when it fails.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                if (!base.IsValid)
                    return false;

                return CalibrationInfoData.All(i => i.IsValid);
            }
        }
    }
}

/*
 * Backs one screen of a PPM certificate workflow that edits conductivity and TOC calibration and
 * verification values, stored as a ConductivityTOCTest_5000TOCi inside CalibrationData_TOC_Full.
 * ShouldDisplay hides the screen for Trim maintenance, or when the settings list no conductivity
 * calibration tests for the device model. InitializeViewModel fills the scalar properties and the
 * grouped rows either from the saved test of a resumed certificate or from those settings.
 * Validation and messages come from both this instance and its row groups. Save rebuilds the test
 * from the current state, attaches it to the certificate's calibration and gives every non-null
 * value object the F4 format.
 */
#region using

using AutoMapper;
using FluentValidation;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Converters;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.Converters;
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
using PRIRONOR.Certificates.PPM.Models.ConductivityTOCTest;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.Certificates.PPM.Specification;
using PRIRONOR.TypeMapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

#endregion

namespace NorreRo.PPM.ViewModels.Calibration
{
    /// <summary>
    /// Screen view model: each scalar value is a nullable decimal with change notification, and the
    /// editable rows sit in section groups in CalibrationInfoData.
    /// </summary>
    public class CalibrationConductivity_5000TOCiVM : BaseVM<IPPMCertificate>
    {
        /// <summary>
        /// Builds the row and group view models; both initialization branches pass this instance to
        /// it.
        /// </summary>
        private readonly IScreenChildFactory _screenChildFactory;
        /// <summary>
        /// Maps in both directions: a saved test onto this instance when resuming, and this
        /// instance onto a new test model in Save.
        /// </summary>
        private readonly ITypeMapper _mapper;
        /// <summary>
        /// Supplies a new calibration container and a new test object when Save has nothing of the
        /// right type to reuse.
        /// </summary>
        private readonly ICertificateDataFactory _certificateDataFactory;
        public CalibrationConductivity_5000TOCiVM(IPPMCertificate certificate,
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
            // The list is created empty here, and only InitializeViewModel adds groups to it.
            CalibrationInfoData = new NamedList<GroupedRowCalibrationInfoBaseVM>();

            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;

            // Each move to the next screen passes this instance to the specification's
            // VerifyChanges.
            OnMovingNext += () => { CurrentCertificate.Specification.VerifyChanges(this); };
            Header = new HeaderVM(this, ScreenName);
            Footer = new FooterVM(this);
        }

        /// <summary>
        /// Returns false for Trim maintenance without reading settings; otherwise returns true only
        /// if the settings yield at least one calibration test.
        /// </summary>
        public override bool ShouldDisplay()
        {
            if (CurrentCertificate.Customer.MaintenanceType != MaintenanceType.Trim)
            {
                var calibrationModels = PPMSettings.GetCalibrationTests(SettingName.CalibrationConductivity,
                                                                        SettingType.General,
                                                                        CurrentCertificate.Device.Model,
                                                                        CurrentCertificate.Customer.MaintenanceType);

                // If the settings return null, the whole chain is null and "== true" turns it into
                // false; models whose CalibrationTests lists are all empty also give false.
                return calibrationModels?.SelectMany(t => t.CalibrationTests)
                                         .Any() == true;
            }

            return false;
        }

        /// <summary>
        /// Exactly one of the two filling branches below runs, because their conditions are
        /// complements; rows are initialized only after all groups are in place.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // Null if the calibration is not CalibrationData_TOC_Full, or if its test is not the
            // 5000TOCi type, so a resumed certificate holding another test type falls through to
            // the settings branch.
            var pointsCal2 = (CurrentCertificate.Calibration as CalibrationData_TOC_Full)?.ConductivityTOCTest as ConductivityTOCTest_5000TOCi;
            if (CurrentCertificate.IsResumed && pointsCal2 != null)
            {
                // Maps the saved test onto this instance, which can also set NextCalibration
                // before the default below is applied.
                _mapper.Map(pointsCal2, this);

                // Each saved info item becomes a row created by the factory and filled by the
                // mapper; rows are then grouped by Section in order of first appearance (sections
                // A, B, A give group A with two rows, then B); a null saved list adds no groups.
                CalibrationInfoData.AddRange((pointsCal2.ConductivityCalibrationInfoData?
                                                       .Select(si => _mapper.Map<CalibrationInfoBase, CalibrationInfoBaseVM>(si, _screenChildFactory.CreateCalibrationInfo(this, si, SettingName.CalibrationConductivity)))
                                                    ?? Enumerable.Empty<CalibrationInfoBaseVM>())
                                    .GroupBy(grp => grp.Section)
                                    .Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)));
            }

            // Runs for a new certificate, or for a resumed one that has no saved 5000TOCi test.
            if (!CurrentCertificate.IsResumed || pointsCal2 == null)
            {
                // The SelectMany result selector keeps the parent model, so each test's row is
                // created with that model's Section; a null settings result adds no groups.
                CalibrationInfoData.AddRange(
                    (PPMSettings.GetCalibrationTests(SettingName.CalibrationConductivity, SettingType.General, CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType)
                        ?? Enumerable.Empty<CalibrationModelType>())
                               .SelectMany(m => m.CalibrationTests,
                                           (m, t) => _mapper.Map<CalibrationTest, CalibrationInfoBaseVM>(t, _screenChildFactory.CreateCalibrationInfo(this, t, m.Section)))
                               .GroupBy(grp => grp.Section)
                               .Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp)));
            }

            // Falls back to the current local time only when neither the mapping nor earlier state
            // has set a date.
            NextCalibration = NextCalibration ?? DateTime.Now;

            // Each group gets its own initialization once the whole list is built.
            foreach (var i in CalibrationInfoData)
                i.InitializeViewModel();
        }

        /// <summary>
        /// Flattens the messages of every group into one sequence; with no groups the result is
        /// empty.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return CalibrationInfoData.SelectMany(sp => sp.Messages);
        }

        /// <summary>
        /// Builds a fresh test object on every save rather than updating the previous one.
        /// </summary>
        protected override void Save()
        {            
            // Reuses the existing calibration only if it is CalibrationData_TOC_Full; a null
            // calibration or one of another type is replaced by a new container.
            var calib = CurrentCertificate.Calibration as CalibrationData_TOC_Full ?? _certificateDataFactory.CreateCalibrationDataFor_TocFull();
            CurrentCertificate.Calibration = calib;
            // The mapper fills the new test from this instance's properties, and the next line
            // replaces any test the container held before.
            var data = _mapper.Map<CalibrationConductivity_5000TOCiVM, ConductivityTOCTest_5000TOCi>(this, _certificateDataFactory.CreateConductivityTocTestFor_5000ToCi());
            calib.ConductivityTOCTest = data;
            // Clearing first means the list ends up holding only the current rows, whatever the
            // mapping put there.
            data.ConductivityCalibrationInfoData.Clear();
            // Rows are flattened in group order and each is turned into a model by its own
            // ToModel.
            data.ConductivityCalibrationInfoData.AddRange(CalibrationInfoData.SelectMany(grp => grp.CalibrationInfoData)
                                                                             .Select(si => si.ToModel()));

            // "F4" is the standard four-decimal fixed-point format, so a value of 1.5 shown with
            // it reads 1.5000; each value object gets it only when not null, and a null value
            // stays null.
            if (data.LampHoursRemaining != null)
                data.LampHoursRemaining.Format = "F4";

            if (data.ConductivityCalibrationOffsetC1Value != null)
                data.ConductivityCalibrationOffsetC1Value.Format = "F4";

            if (data.ConductivityCalibrationSlopeC1Value != null)
                data.ConductivityCalibrationSlopeC1Value.Format = "F4";

            if (data.ConductivityVerificationOffsetC1Value != null)
                data.ConductivityVerificationOffsetC1Value.Format = "F4";

            if (data.ConductivityVerificationOffsetC2Value != null)
                data.ConductivityVerificationOffsetC2Value.Format = "F4";

            if (data.ConductivityVerificationSlopeC1Value != null)
                data.ConductivityVerificationSlopeC1Value.Format = "F4";

            if (data.ConductivityVerificationSlopeC2Value != null)
                data.ConductivityVerificationSlopeC2Value.Format = "F4";

            if (data.TOCCalibrationOffsetO1Value != null)
                data.TOCCalibrationOffsetO1Value.Format = "F4";

            if (data.TOCCalibrationOffsetO2Value != null)
                data.TOCCalibrationOffsetO2Value.Format = "F4";

            if (data.TOCCalibrationOffsetO3Value != null)
                data.TOCCalibrationOffsetO3Value.Format = "F4";

            if (data.TOCCalibrationSlopeS1Value != null)
                data.TOCCalibrationSlopeS1Value.Format = "F4";

            if (data.TOCCalibrationSlopeS2Value != null)
                data.TOCCalibrationSlopeS2Value.Format = "F4";

            if (data.TOCCalibrationSlopeS3Value != null)
                data.TOCCalibrationSlopeS3Value.Format = "F4";

            if (data.TOCVerificationOffsetO1Value != null)
                data.TOCVerificationOffsetO1Value.Format = "F4";

            if (data.TOCVerificationOffsetO2Value != null)
                data.TOCVerificationOffsetO2Value.Format = "F4";

            if (data.TOCVerificationOffsetO3Value != null)
                data.TOCVerificationOffsetO3Value.Format = "F4";

            if (data.TOCVerificationSlopeS1Value != null)
                data.TOCVerificationSlopeS1Value.Format = "F4";

            if (data.TOCVerificationSlopeS2Value != null)
                data.TOCVerificationSlopeS2Value.Format = "F4";

            if (data.TOCVerificationSlopeS3Value != null)
                data.TOCVerificationSlopeS3Value.Format = "F4";

            // The base save is called last, after the certificate's calibration holds the fully
            // built test.
            base.Save();
        }

        /// <summary>
        /// All returns true for an empty list, so with no groups the result depends only on the
        /// base check.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return base.IsValid && CalibrationInfoData.All(i => i.IsValid);
            }
        }

        /// <summary>
        /// The same list instance for the life of the view model; InitializeViewModel adds to it,
        /// and messages, validation and Save read from it.
        /// </summary>
        public NamedList<GroupedRowCalibrationInfoBaseVM> CalibrationInfoData { get; }

        #region LampHoursRemaining

        private decimal? _lampHoursRemaining;
        /// <summary>
        /// Like every value property below, the setter leaves equal values alone (null equals null)
        /// and raises change notification only on a real change.
        /// </summary>
        public decimal? LampHoursRemaining
        {
            get { return _lampHoursRemaining; }
            set
            {
                if (_lampHoursRemaining == value) return;
                _lampHoursRemaining = value;
                RaisePropertyChanged();                
            }
        }

        #endregion

        #region ConductivityCalibrationSlopeC1Value

        private decimal? _conductivityCalibrationSlopeC1Value;
        /// <summary>
        /// Save receives this value through the mapper, like the other conductivity values, and
        /// gives it the F4 format there if it is not null.
        /// </summary>
        public decimal? ConductivityCalibrationSlopeC1Value
        {
            get { return _conductivityCalibrationSlopeC1Value; }
            set
            {
                if (_conductivityCalibrationSlopeC1Value == value) return;
                _conductivityCalibrationSlopeC1Value = value;
                RaisePropertyChanged();                
            }
        }

        #endregion

        #region ConductivityCalibrationOffsetC1Value

        private decimal? _conductivityCalibrationOffsetC1Value;
        /// <summary>
        /// Null while the field is empty; Save then leaves the model value null and sets no format.
        /// </summary>
        public decimal? ConductivityCalibrationOffsetC1Value
        {
            get { return _conductivityCalibrationOffsetC1Value; }
            set
            {
                if (_conductivityCalibrationOffsetC1Value == value) return;
                _conductivityCalibrationOffsetC1Value = value;
                RaisePropertyChanged();                
            }
        }

        #endregion

        #region ConductivityVerificationSlopeC1Value

        private decimal? _conductivityVerificationSlopeC1Value;
        /// <summary>
        /// Conductivity verification values for C1 and C2 follow the same mapping and formatting
        /// path in Save as the calibration values.
        /// </summary>
        public decimal? ConductivityVerificationSlopeC1Value
        {
            get { return _conductivityVerificationSlopeC1Value; }
            set
            {
                if (_conductivityVerificationSlopeC1Value == value) return;
                _conductivityVerificationSlopeC1Value = value;
                RaisePropertyChanged();                
            }
        }

        #endregion
        #region ConductivityVerificationOffsetC1Value

        private decimal? _conductivityVerificationOffsetC1Value;
        public decimal? ConductivityVerificationOffsetC1Value
        {
            get { return _conductivityVerificationOffsetC1Value; }
            set
            {
                if (_conductivityVerificationOffsetC1Value == value) return;
                _conductivityVerificationOffsetC1Value = value;
                RaisePropertyChanged();                
            }
        }

        #endregion
        #region ConductivityVerificationSlopeC2Value

        private decimal? _conductivityVerificationSlopeC2Value;
        public decimal? ConductivityVerificationSlopeC2Value
        {
            get { return _conductivityVerificationSlopeC2Value; }
            set
            {
                if (_conductivityVerificationSlopeC2Value == value) return;
                _conductivityVerificationSlopeC2Value = value;
                RaisePropertyChanged();                
            }
        }

        #endregion
        #region ConductivityVerificationOffsetC2Value

        private decimal? _conductivityVerificationOffsetC2Value;
        public decimal? ConductivityVerificationOffsetC2Value
        {
            get { return _conductivityVerificationOffsetC2Value; }
            set
            {
                if (_conductivityVerificationOffsetC2Value == value) return;
                _conductivityVerificationOffsetC2Value = value;
                RaisePropertyChanged();                
            }
        }
         
        #endregion

        #region TOCCalibrationSlopeS1Value

        private decimal? _tOCCalibrationSlopeS1Value;
        /// <summary>
        /// The TOC calibration slopes S1 to S3 and offsets O1 to O3 are independent nullable
        /// values; nothing here checks how they relate to each other.
        /// </summary>
        public decimal? TOCCalibrationSlopeS1Value
        {
            get { return _tOCCalibrationSlopeS1Value; }
            set
            {
                if (_tOCCalibrationSlopeS1Value == value) return;
                _tOCCalibrationSlopeS1Value = value;
                RaisePropertyChanged();                
            }
        }

        #endregion
        #region TOCCalibrationSlopeS2Value

        private decimal? _tOCCalibrationSlopeS2Value;
        public decimal? TOCCalibrationSlopeS2Value
        {
            get { return _tOCCalibrationSlopeS2Value; }
            set
            {
                if (_tOCCalibrationSlopeS2Value == value) return;
                _tOCCalibrationSlopeS2Value = value;
                RaisePropertyChanged();                
            }
        }

        #endregion
        #region TOCCalibrationSlopeS3Value

        private decimal? _tOCCalibrationSlopeS3Value;
        public decimal? TOCCalibrationSlopeS3Value
        {
            get { return _tOCCalibrationSlopeS3Value; }
            set
            {
                if (_tOCCalibrationSlopeS3Value == value) return;
                _tOCCalibrationSlopeS3Value = value;
                RaisePropertyChanged();                
            }
        }

        #endregion
        #region TOCCalibrationOffsetO1Value

        private decimal? _tOCCalibrationOffsetO1Value;
        /// <summary>
        /// Each TOC calibration offset gets the F4 format in Save only if it is set.
        /// </summary>
        public decimal? TOCCalibrationOffsetO1Value
        {
            get { return _tOCCalibrationOffsetO1Value; }
            set
            {
                if (_tOCCalibrationOffsetO1Value == value) return;
                _tOCCalibrationOffsetO1Value = value;
                RaisePropertyChanged();                
            }
        }

        #endregion
        #region TOCCalibrationOffsetO2Value

        private decimal? _tOCCalibrationOffsetO2Value;
        public decimal? TOCCalibrationOffsetO2Value
        {
            get { return _tOCCalibrationOffsetO2Value; }
            set
            {
                if (_tOCCalibrationOffsetO2Value == value) return;
                _tOCCalibrationOffsetO2Value = value;
                RaisePropertyChanged();                
            }
        }

        #endregion
        #region TOCCalibrationOffsetO3Value

        private decimal? _tOCCalibrationOffsetO3Value;
        public decimal? TOCCalibrationOffsetO3Value
        {
            get { return _tOCCalibrationOffsetO3Value; }
            set
            {
                if (_tOCCalibrationOffsetO3Value == value) return;
                _tOCCalibrationOffsetO3Value = value;
                RaisePropertyChanged();                
            }
        }

        #endregion
        #region TOCVerificationSlopeS1Value

        private decimal? _tOCVerificationSlopeS1Value;
        /// <summary>
        /// The TOC verification slopes and offsets below mirror the calibration ones and reach the
        /// model the same way.
        /// </summary>
        public decimal? TOCVerificationSlopeS1Value
        {
            get { return _tOCVerificationSlopeS1Value; }
            set
            {
                if (_tOCVerificationSlopeS1Value == value) return;
                _tOCVerificationSlopeS1Value = value;
                RaisePropertyChanged();                
            }
        }

        #endregion
        #region TOCVerificationSlopeS2Value

        private decimal? _tOCVerificationSlopeS2Value;
        public decimal? TOCVerificationSlopeS2Value
        {
            get { return _tOCVerificationSlopeS2Value; }
            set
            {
                if (_tOCVerificationSlopeS2Value == value) return;
                _tOCVerificationSlopeS2Value = value;
                RaisePropertyChanged();                
            }
        }

        #endregion
        #region TOCVerificationSlopeS3Value

        private decimal? _tOCVerificationSlopeS3Value;
        public decimal? TOCVerificationSlopeS3Value
        {
            get { return _tOCVerificationSlopeS3Value; }
            set
            {
                if (_tOCVerificationSlopeS3Value == value) return;
                _tOCVerificationSlopeS3Value = value;
                RaisePropertyChanged();                
            }
        }

        #endregion
        #region TOCVerificationOffsetO1Value

        private decimal? _tOCVerificationOffsetO1Value;
        /// <summary>
        /// An unset verification offset stays null both here and in the saved test.
        /// </summary>
        public decimal? TOCVerificationOffsetO1Value
        {
            get { return _tOCVerificationOffsetO1Value; }
            set
            {
                if (_tOCVerificationOffsetO1Value == value) return;
                _tOCVerificationOffsetO1Value = value;
                RaisePropertyChanged();                
            }
        }

        #endregion
        #region TOCVerificationOffsetO2Value

        private decimal? _tOCVerificationOffsetO2Value;
        public decimal? TOCVerificationOffsetO2Value
        {
            get { return _tOCVerificationOffsetO2Value; }
            set
            {
                if (_tOCVerificationOffsetO2Value == value) return;
                _tOCVerificationOffsetO2Value = value;
                RaisePropertyChanged();                
            }
        }

        #endregion
        #region TOCVerificationOffsetO3Value

        private decimal? _tOCVerificationOffsetO3Value;
        public decimal? TOCVerificationOffsetO3Value
        {
            get { return _tOCVerificationOffsetO3Value; }
            set
            {
                if (_tOCVerificationOffsetO3Value == value) return;
                _tOCVerificationOffsetO3Value = value;
                RaisePropertyChanged();                
            }
        }

        #endregion

        #region TestResult

        private IndicationResult _testResult;
        /// <summary>
        /// Unlike the decimal values, this result gets no format in Save; equal values are compared
        /// with == before notification.
        /// </summary>
        public IndicationResult TestResult
        {
            get { return _testResult; }
            set
            {
                if (_testResult == value) return;
                _testResult = value;

                RaisePropertyChanged();
            }
        }

        #endregion

        #region NextCalibration

        private DateTime? _nextCalibration;
        /// <summary>
        /// InitializeViewModel ensures this has a value after initialization; the setter still
        /// accepts null later.
        /// </summary>
        public DateTime? NextCalibration
        {
            get { return _nextCalibration; }
            set
            {
                if (_nextCalibration == value) return;
                _nextCalibration = value;

                RaisePropertyChanged();
            }
        }

        #endregion

    }
}

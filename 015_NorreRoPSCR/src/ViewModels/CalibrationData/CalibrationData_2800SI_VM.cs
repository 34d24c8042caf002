/*
 * Backs a child calibration screen that collects a slope value and an analyzer reading for a
 * 250ppb standard solution, and turns each into a pass/fail indication against fixed bounds.
 * InitializeViewModel fills the properties in one of two ways: from a resumed certificate through
 * the type mapper, or with default limit-range keys. ParentSaved maps the properties back onto a
 * new model built by the certificate data factory. Setters raise change notifications for both the
 * edited value and the result computed from it. TranslationsUpdated refreshes the translated range
 * labels.
 */
using System;
using System.Linq.Expressions;
using ISFS.WPF.Core.ViewModels;
using ISFS.WPF.Core.DataModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.CalibrationData;
using PRIRONOR.Certificates.PSCR.Models.Factories;
using PRIRONOR.TypeMapping;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using NorreRo.Core.Processes;
using NorreRo.PSCR.ViewModels.Factories;
using System.Windows;

namespace NorreRo.PSCR.ViewModels.CalibrationData
{
    public class CalibrationData_2800SI_VM : BaseChildVM<IPSCRCertificate, CalibrationDataVM>
    {
        /// <summary>
        /// Copies calibration data in both directions: from the certificate model into this view
        /// model on resume, and from this view model into a new model on save.
        /// </summary>
        private readonly ITypeMapper _mapper;
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IScreenChildFactory _screenChildFactory;

        private string _slopeLimitRange;
        /// <summary>
        /// Null until entered or mapped; a null value makes the matching result property null
        /// rather than Fail.
        /// </summary>
        private decimal? _slopeValue;
        private decimal? _standardSolutionConcentrationAnalyzerValueFor250ppb;
        private string _standardSolutionConcentrationFor250ppbLimitRange;


        // For populating model
        public CalibrationData_2800SI_VM(IPSCRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, 
                                    ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, 
                                    ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory, 
                                    CalibrationDataVM parentVm)
          : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
            _mapper = mapper;

            _certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;
        }


        #region BaseChildVM Override Members

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            
            // Only an explicit true takes the resume path. A resumed certificate whose calibration
            // data is of another type leaves every property at its default, including both
            // limit-range keys.
            if (CurrentCertificate.IsResumed == true)
            {
                if (CurrentCertificate.CalibrationData is CalibrationData_2800SI)
                {
                    // Fills this existing instance from the stored model rather than creating a
                    // new view model.
                    _mapper.Map<CalibrationDataBase, CalibrationData_2800SI_VM>(CurrentCertificate.CalibrationData, this);
                }
            }
            else
            {
                // These are keys, not numbers: each is appended to "Label_" to look up the
                // displayed range text. The pass/fail bounds themselves are literals in the result
                // getters, so changing these strings does not change the checks.
                SlopeLimitRange = "0_160_To_0_290";
                StandardSolutionConcentrationFor250ppbLimitRange = "225_To_275";
            }
        }

        protected override void TranslationsUpdated()
        {
            base.TranslationsUpdated();

            // The label names read from Translations, so they must be re-raised when the
            // translation table changes, even though the range keys did not.
            RaisePropertyChanged(() => SlopeLimitRangeName);
            RaisePropertyChanged(() => StandardSolutionConcentrationFor250ppbLimitRangeName);
        }

        protected override void ParentSaved(object sender, SavedEventArgs<IPSCRCertificate> args)
        {
            base.ParentSaved(sender, args);

            // Map the values selected on this screen to the Certificate model
            CalibrationData_2800SI calibrationData = _certificateDataFactory.CreateCalibrationDataFor_2800SI();
            // A fresh model from the factory is filled from this view model and stored on the
            // certificate. It replaces whatever calibration data the certificate held before,
            // including data of another analyzer type.
            CurrentCertificate.CalibrationData = _mapper.Map<CalibrationData_2800SI_VM, CalibrationData_2800SI>(this, calibrationData);

            // The chained assignment gives both values the .NET fixed-point format F4, four
            // decimal places, so 0.2 would read as 0.2000. It is set on the factory-created
            // instance after the mapping call.
            calibrationData.SlopeValue.Format = calibrationData.StandardSolutionConcentrationAnalyzerValueFor250ppb.Format = "F4";
        }

        #endregion

        // For Getting Decimal Formats
        public decimal Incrementation
        {
            get 
            { 
                // Reads the CalibrationData screen entry from the settings lookup on every access,
                // with no caching; Decrementation reads the same entry.
                return PSCR.LookupFiles.PSCRSettings.GetFormatting(LookupFiles.SettingName.CalibrationData, 
                                                                   LookupFiles.SettingType.Screen).
                                                                   Incrementation; 
            }
        }

        // For Getting Decimal Formats
        public decimal Decrementation
        {
            get 
            { 
                return PSCR.LookupFiles.PSCRSettings.GetFormatting(LookupFiles.SettingName.CalibrationData, 
                                                                   LookupFiles.SettingType.Screen).
                                                                   Decrementation;
            }
        }


        // SlopeValue
        public decimal? SlopeValue
        {
            get { return _slopeValue; }
            set 
            { 
                // Returning early on an equal value avoids notifying bindings, and recomputing the
                // result, when nothing changed.
                if(_slopeValue == value)
                    return;

                _slopeValue = value;
                RaisePropertyChanged(() => SlopeValue);
                // SlopeToleranceResult has no setter or backing field, so the view only re-reads
                // it when this notification is raised.
                RaisePropertyChanged(() => SlopeToleranceResult);
            }
        }

        // SlopeLimitRangeName
        public string SlopeLimitRangeName
        {
            // Returns an empty string when Translations has no entry for the built key.
            get { return Translations.ContainsKey("Label_" + this.SlopeLimitRange) ? Translations["Label_" + this.SlopeLimitRange] : String.Empty; } 
        }

        // SlopeLimitRange
        public string SlopeLimitRange
        {
            get { return _slopeLimitRange; }
            set 
            { 
                if (_slopeLimitRange == value)
                    return;

                _slopeLimitRange = value;
                RaisePropertyChanged(() => SlopeLimitRange);
            }

        }

        // SlopeToleranceResult
        public IndicationResult? SlopeToleranceResult
        {
            get 
            {
                //  0.160 To 0.290
                if (SlopeValue != null)
                {
                    // Both bounds are inclusive: 0.160 and 0.290 pass, while 0.1599 and 0.2901
                    // fail.
                    return (SlopeValue >= 0.160m && SlopeValue <= 0.290m ? IndicationResult.Pass : IndicationResult.Fail);
                }

                return null;
            }
        }

        // StandardSolutionConcentrationAnalyzerValueFor250ppb
        public decimal? StandardSolutionConcentrationAnalyzerValueFor250ppb
        {
            get { return _standardSolutionConcentrationAnalyzerValueFor250ppb; }
            set 
            { 
                if(_standardSolutionConcentrationAnalyzerValueFor250ppb == value)
                    return;

                _standardSolutionConcentrationAnalyzerValueFor250ppb = value;
                RaisePropertyChanged(() => StandardSolutionConcentrationAnalyzerValueFor250ppb);
                RaisePropertyChanged(() => StandardSolutionConcentrationFor250ppbResult);
            }
        }

        // StandardSolutionConcentrationFor250ppbLimitRangeName
        public string StandardSolutionConcentrationFor250ppbLimitRangeName
        {
            get { return Translations.ContainsKey("Label_" + this.StandardSolutionConcentrationFor250ppbLimitRange) ? Translations["Label_" + this.StandardSolutionConcentrationFor250ppbLimitRange] : String.Empty; } 
        }

        // StandardSolutionConcentrationFor250ppbLimitRange
        public string StandardSolutionConcentrationFor250ppbLimitRange
        {
            get { return _standardSolutionConcentrationFor250ppbLimitRange; }
            set 
            { 
                if (_standardSolutionConcentrationFor250ppbLimitRange == value)
                    return;

                _standardSolutionConcentrationFor250ppbLimitRange = value;
                RaisePropertyChanged(() => StandardSolutionConcentrationFor250ppbLimitRange);
            }

        }

        // StandardSolutionConcentrationFor250ppbResult
        public IndicationResult? StandardSolutionConcentrationFor250ppbResult
        {
            get 
            {
                // The int bounds convert implicitly to decimal for the comparison, so 275.0 passes
                // and 275.01 fails.
                int minConcentration = 225;
                int maxConcentration = 275;

                //  225 To 275
                if (StandardSolutionConcentrationAnalyzerValueFor250ppb != null)
                {
                    return (StandardSolutionConcentrationAnalyzerValueFor250ppb >= minConcentration && StandardSolutionConcentrationAnalyzerValueFor250ppb <= maxConcentration ? IndicationResult.Pass : IndicationResult.Fail);
                }

                // No reading yet gives null, meaning no indication, rather than Fail.
                return null;
            }
        }
    }
}

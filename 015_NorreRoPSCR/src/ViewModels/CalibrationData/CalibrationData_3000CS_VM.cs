/*
 * Backs a child calibration screen holding chloride and sulfate slope and offset values, two
 * measured concentrations and a free-text comment. Only the two concentrations feed a computed
 * result, which passes when both fall in a fixed inclusive band. InitializeViewModel loads the
 * properties from a resumed certificate through the type mapper, or sets the default limit-range
 * key. ParentSaved writes the properties onto a new model from the certificate data factory and
 * sets the display format of its six numeric values. Setters raise notifications for each edited
 * value plus any property derived from it.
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
    public class CalibrationData_3000CS_VM : BaseChildVM<IPSCRCertificate, CalibrationDataVM>
    {
        /// <summary>
        /// Used in both directions: loading a resumed certificate into this view model and building
        /// the saved model from it.
        /// </summary>
        private readonly ITypeMapper _mapper;
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IScreenChildFactory _screenChildFactory;

        private decimal? _slopeChlorideValue;
        private decimal? _slopeSulfateValue;
        private decimal? _offsetChlorideValue;
        private decimal? _offsetSulfateValue;
        /// <summary>
        /// _chlorideValue and _sulfateValue drive ChlorideSulfateAccuracyToleranceResult; the slope
        /// and offset fields feed no computed property in this class.
        /// </summary>
        private decimal? _chlorideValue;
        private decimal? _sulfateValue;
        private string _chlorideSulfateAccuracyLimitRange;
        /// <summary>
        /// Backing field for Comments; its length also drives CommentsLength.
        /// </summary>
        private string _comments;

        // For populating model
        public CalibrationData_3000CS_VM(IPSCRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, 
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

            // Only an explicit true loads saved data. If the stored calibration data is of another
            // type, the properties keep their defaults and the range key stays unset.
            if (CurrentCertificate.IsResumed == true)
            {
                if (CurrentCertificate.CalibrationData is CalibrationData_3000CS)
                {
                    _mapper.Map<CalibrationDataBase, CalibrationData_3000CS_VM>(CurrentCertificate.CalibrationData, this);
                }
            }
            else
            {
                // A translation key suffix for the range label, not a bound used in the check. The
                // bounds sit as literals in ChlorideSulfateAccuracyToleranceResult.
                ChlorideSulfateAccuracyLimitRange = "23_5_To_26_5_ppb";
            }
        }

        protected override void TranslationsUpdated()
        {
            base.TranslationsUpdated();

            // The label reads from Translations, so a language change must refresh it even though
            // the key did not change.
            RaisePropertyChanged(() => ChlorideSulfateAccuracyLimitRangeName);
        }

        protected override void ParentSaved(object sender, SavedEventArgs<IPSCRCertificate> args)
        {
            base.ParentSaved(sender, args);

            // Map the values selected on this screen to the Certificate model
            CalibrationData_3000CS calibrationData = _certificateDataFactory.CreateCalibrationDataFor_3000CS();
            // Replaces the certificate's calibration data with a freshly built model, whatever
            // analyzer type it held before.
            CurrentCertificate.CalibrationData = _mapper.Map<CalibrationData_3000CS_VM, CalibrationData_3000CS>(this, calibrationData);

            // All six numeric values get the .NET fixed-point format F4, four decimal places. The
            // chain assigns right to left, so each receives the same string.
            calibrationData.ChlorideValue.Format = calibrationData.OffsetChlorideValue.Format = calibrationData.OffsetSulfateValue.Format = calibrationData.SlopeChlorideValue.Format = calibrationData.SlopeSulfateValue.Format = calibrationData.SulfateValue.Format = "F4";
        }

        #endregion

        // For Getting Decimal Formats
        public decimal Incrementation
        {
            get 
            { 
                // Looks up the shared CalibrationData screen formatting on each read; both step
                // properties come from the same settings entry.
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


        // SlopeChlorideValue
        public decimal? SlopeChlorideValue
        {
            get { return _slopeChlorideValue; }
            set 
            { 
                // Equal values return early, so bindings are not notified when nothing changed.
                if(_slopeChlorideValue == value)
                    return;

                _slopeChlorideValue = value;
                // Only its own notification is raised, because no computed property in this class
                // depends on slope or offset values.
                RaisePropertyChanged(() => SlopeChlorideValue);
            }

        }

        // SlopeSulfateValue
        public decimal? SlopeSulfateValue
        {
            get { return _slopeSulfateValue; }
            set 
            { 
                if(_slopeSulfateValue == value)
                    return;

                _slopeSulfateValue = value;
                RaisePropertyChanged(() => SlopeSulfateValue);
            }

        }

        // OffsetChlorideValue
        public decimal? OffsetChlorideValue
        {
            get { return _offsetChlorideValue; }
            set 
            { 
                if(_offsetChlorideValue == value)
                    return;

                _offsetChlorideValue = value;
                RaisePropertyChanged(() => OffsetChlorideValue);
            }

        }

        // OffsetSulfateValue
        public decimal? OffsetSulfateValue
        {
            get { return _offsetSulfateValue; }
            set 
            { 
                if(_offsetSulfateValue == value)
                    return;

                _offsetSulfateValue = value;
                RaisePropertyChanged(() => OffsetSulfateValue);
            }

        }

        // ChlorideValue
        public decimal? ChlorideValue
        {
            get { return _chlorideValue; }
            set 
            { 
                if(_chlorideValue == value)
                    return;

                _chlorideValue = value;
                RaisePropertyChanged(() => ChlorideValue);
                // The tolerance result is computed from this value, so it is notified here as
                // well; SulfateValue does the same.
                RaisePropertyChanged(() => ChlorideSulfateAccuracyToleranceResult);
            }

        }

        // SulfateValue
        public decimal? SulfateValue
        {
            get { return _sulfateValue; }
            set 
            { 
                if(_sulfateValue == value)
                    return;

                _sulfateValue = value;
                RaisePropertyChanged(() => SulfateValue);
                RaisePropertyChanged(() => ChlorideSulfateAccuracyToleranceResult);
            }
        }

        // ChlorideSulfateAccuracyLimitRangeName
        public string ChlorideSulfateAccuracyLimitRangeName
        {
            // Builds the key by prefixing "Label_" and falls back to an empty string when
            // Translations has no such entry.
            get { return Translations.ContainsKey("Label_" + this.ChlorideSulfateAccuracyLimitRange) ? Translations["Label_" + this.ChlorideSulfateAccuracyLimitRange] : String.Empty; } 
        }

        // ChlorideSulfateAccuracyLimitRange
        public string ChlorideSulfateAccuracyLimitRange
        {
            get { return _chlorideSulfateAccuracyLimitRange; }
            set 
            { 
                if (_chlorideSulfateAccuracyLimitRange == value)
                    return;

                _chlorideSulfateAccuracyLimitRange = value;
                RaisePropertyChanged(() => ChlorideSulfateAccuracyLimitRange);
            }

        }

        // ChlorideSulfateAccuracyToleranceResult
        public IndicationResult? ChlorideSulfateAccuracyToleranceResult
        {
            get 
            {
                //  23.5 To 26.5 Ppb
                if (ChlorideValue != null && SulfateValue != null)
                {
                    // Both readings must lie within 23.5 to 26.5 inclusive for a pass, so 24 and
                    // 26.5 pass. A single reading out of range fails the pair: 24 and 26.6 fail.
                    return (((ChlorideValue >= 23.5m && ChlorideValue <= 26.5m) &&
                            (SulfateValue >= 23.5m && SulfateValue <= 26.5m)) ? IndicationResult.Pass : IndicationResult.Fail);
                }
                
                // Reached when either reading is missing, giving null (no indication) rather than
                // Fail.
                return null;
            }
        }

        // Comments
        public string Comments
        {
            get { return _comments; }
            set 
            {
                if(_comments == value)
                    return;

                _comments = value;
                RaisePropertyChanged(() => Comments);
                // CommentsLength is derived from Comments, so it must be raised along with it for
                // the counter to update.
                RaisePropertyChanged(() => CommentsLength);
            }
        }

        // CommentsLength
        public string CommentsLength
        {
            // Shows the current length over a literal 100, treating null or empty as 0. A
            // 42-character comment gives "42/100", and no comment gives "0/100".
            get { return string.Format("{0}/{1}", !string.IsNullOrEmpty(Comments) ? Comments.Length : 0, 100); } 
        }
    }
}

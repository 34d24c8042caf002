/*
 * Backs the final acceptance screen. It reads reagent-water and response-efficiency values from
 * the certificate and derives pass, fail or not-applicable results from them, delegating the
 * response-efficiency check to the injected calculations. Save maps the screen into the
 * certificate's acceptance data, then marks the certificate complete and stamps a checksum.
 */
using System;
using System.Linq;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.SSTR.LookupFiles;
using NorreRo.SSTR.Services.Acceptance;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.SSTR.Models;
using PRIRONOR.Certificates.SSTR.Models.Factories;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.Common.IoC;
using NorreRo.Core;

namespace NorreRo.SSTR.ViewModels.Acceptance
{
    public class AcceptanceVM : SSTRBaseVM
    {
        #region Members
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IAcceptanceCalculations _acceptanceCalculations;
        #endregion

        #region Constructor
        public AcceptanceVM(ISSTRCertificate certificate, IProxy proxy, ICertificateNavigation navigation,
            ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider,
            ITypeMapper mapper, ICertificateDataFactory certificateDataFactory,
            IAcceptanceCalculations acceptanceCalculations)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper)
        {
            _certificateDataFactory = certificateDataFactory;

            // The calculations service is checked here, so a missing one fails at construction and
            // not later, when a result property is first read.
            if (acceptanceCalculations == null) throw new ArgumentNullException(nameof(acceptanceCalculations));
            _acceptanceCalculations = acceptanceCalculations;

            // The final footer receives this view model, which also reports itself as the final
            // one.
            Footer = new FinalFooterVM(this); //Overrides the base view model footer
        }
        #endregion

        #region Overrides
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // A resumed certificate that has acceptance data restores its date and comments.
            // Otherwise only the date is set, to the current time.
            if (CurrentCertificate.IsResumed && CurrentCertificate.AcceptanceData != null)
            {
                ReportDate = CurrentCertificate.AcceptanceData.ReportDate;
                Comments = CurrentCertificate.AcceptanceData.Comments;
            }
            else ReportDate = DateTime.Now;
        }

        /// <summary>
        /// The order matters: the acceptance data must exist before mapping, and the checksum is
        /// computed last.
        /// </summary>
        protected override void Save()
        {
            base.Save();
            if (CurrentCertificate.AcceptanceData == null)
            {
                CurrentCertificate.AcceptanceData = _certificateDataFactory.CreateAcceptanceData();
            }
            // The mapper copies this view model's values onto the acceptance data, which is
            // created on first save and reused afterwards.
            _mapper.Map(this, CurrentCertificate.AcceptanceData);

            // Set Format
            CurrentCertificate.AcceptanceData.ReagentAssessmentValue.Format = CurrentCertificate.AcceptanceData.ResponseEfficiencyAssessmentValue.Format = Incrementation.GetFormatString();

            CurrentCertificate.CurrentOption = Options.Acceptance;
            CurrentCertificate.OptionsPerformed = UniqueOption.None;
            CurrentCertificate.Complete = true;
            // The checksum covers the serialized certificate, so it is computed only after the
            // complete flag and options are set. Any later change to the certificate would not
            // match it.
            CurrentCertificate.Checksum = CurrentCertificate.Serialize().CalculateChecksum();

        }

        protected override void TranslationsUpdated()
        {
            base.TranslationsUpdated();
            // The range description is read from the translations, so it must be re-raised when
            // they change.
            RaisePropertyChanged(() => ResponseEfficiencyRangeDescription);
        }
        #endregion
        
        #region Properties
        public decimal Incrementation => SSTRSettings.GetFormatting(SettingName.Acceptance, SettingType.Screen).Incrementation;
        public decimal Decrementation => SSTRSettings.GetFormatting(SettingName.Acceptance, SettingType.Screen).Decrementation;

        public override bool IsFinalViewModel => true;

        private DateTime? _reportDate;
        public DateTime? ReportDate
        {
            get { return _reportDate; }
            set
            {
                if (_reportDate != value)
                {
                    _reportDate = value;
                    RaisePropertyChanged(() => ReportDate);
                }
            }
        }

        public virtual decimal? ReagentAssessmentValue
        {
            get
            {
                var measurements = CurrentCertificate.TOCMeasurementData;
                if (measurements == null) return null;

                // Takes the first TOC measurement whose material is ReagentWater, compared without
                // regard to case, and returns its average's actual value. It gives null when no
                // such measurement exists.
                return measurements.Measurements?.OfType<TOCMeasurementItem>().FirstOrDefault(m => string.Equals(m.Material, "ReagentWater", StringComparison.InvariantCultureIgnoreCase))?.AverageValue.ActualValue;
            }
        }

        public IndicationResult ReagentAssessmentResult
        {
            get
            {
                const int reagentAssessmentNumber = 100;

                if (ReagentAssessmentValue == null || ReagentAssessmentValue == 0)   
                    return IndicationResult.NotApplicable;           

                // Passing requires a value strictly below 100, so 99.9 passes and 100 fails. A
                // value of 0 was already treated as not applicable.
                return ReagentAssessmentValue < reagentAssessmentNumber ? IndicationResult.Pass : IndicationResult.Fail;
            }
        }

        public decimal? ResponseEfficiencyAssessmentValue => CurrentCertificate.ResponseEfficiencyData?.ResponseEfficiencyValue;

        /// <summary>
        /// The result is recomputed on each read from the current certificate data.
        /// </summary>
        public IndicationResult ResponseEfficiencyAssessmentResult => _acceptanceCalculations.GetResponseEfficiencyAssessmentResult(ResponseEfficiencyAssessmentValue, CurrentCertificate);

        public IndicationResult OverallAssessmentResult
        {
            get
            {
                // Not applicable wins over fail, so one missing value hides a failure in the
                // other. Pass requires both checks to pass.
                if (ReagentAssessmentResult == IndicationResult.NotApplicable || ResponseEfficiencyAssessmentResult == IndicationResult.NotApplicable) 
                    return IndicationResult.NotApplicable;

                if (ReagentAssessmentResult == IndicationResult.Pass && ResponseEfficiencyAssessmentResult == IndicationResult.Pass) 
                    return IndicationResult.Pass;

                return IndicationResult.Fail;
            }
        }
        #endregion

        #region Properties - Bindings
        private string _comments;
        public string Comments
        {
            get { return _comments; }
            set
            {
                if (_comments != value)
                {
                    _comments = value;
                    // Only the length counter is notified when the comments change.
                    RaisePropertyChanged(() => CommentsLength);
                }
            }
        }

        /// <summary>
        /// Produces text such as "42/500". The 500 matches the validator's maximum comment length.
        /// </summary>
        public string CommentsLength => $"{(!string.IsNullOrEmpty(Comments) ? Comments.Length : 0)}/{500}";

        public string ResponseEfficiencyRangeDescription
        {
            get
            {
                var rangeDescription = string.Empty;
                // The model is upper-cased so that the case labels match the same two models that
                // get inclusive bounds in the calculation. Those models get the label for the
                // inclusive range.
                switch (CurrentCertificate.Device.Model.ToUpperInvariant())
                {
                    case "4000TOCE":
                    case "6000TOCI":
                        rangeDescription = Translations["Label_ResponseEfficiencyRangeEq"];
                        break;
                    default:
                        rangeDescription = Translations["Label_ResponseEfficiencyRange"];
                        break;
                }
                return rangeDescription;
            }
        }
        #endregion

    }
}

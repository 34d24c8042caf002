/*
 * Backs the response-efficiency screen. It derives a system-suitability response and a limit
 * response from the certificate's averaged TOC measurements, then turns them into an efficiency
 * percentage. On save, the view model's values are copied into the certificate's
 * response-efficiency data through the type mapper. The three result values are then given one
 * display format built from the screen's increment setting. Comments are restored only for resumed
 * certificates, and the validator caps them at the same 500 characters that CommentsLength shows.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using FluentValidation;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.SSTR.Models;
using PRIRONOR.Certificates.SSTR.Models.Factories;
using NorreRo.Core.Processes;
using NorreRo.SSTR.LookupFiles;
using PRIRONOR.TypeMapping;

namespace NorreRo.SSTR.ViewModels.ResponseEfficiency
{
    public class ResponseEfficiencyVM : SSTRBaseVM
    {
        private readonly ICertificateDataFactory _certificateDataFactory;

        #region Constructor
        public ResponseEfficiencyVM(ISSTRCertificate certificate, IProxy proxy, ICertificateNavigation navigation,
            ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper,
            ICertificateDataFactory certificateDataFactory)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper)
        {
            _certificateDataFactory = certificateDataFactory;
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // On a new certificate Comments stays null. On a resumed one it also stays null if no
            // response-efficiency data was saved yet.
            if (CurrentCertificate.IsResumed)
            {
                Comments = CurrentCertificate.ResponseEfficiencyData?.Comments;
            }
        }

        protected override void Save()
        {
            base.Save();

            // The data object is created lazily on the first save so the mapper always has a
            // target.
            if (CurrentCertificate.ResponseEfficiencyData == null)
            {
                CurrentCertificate.ResponseEfficiencyData = _certificateDataFactory.CreateResponseEfficiencyData();
            }

            _mapper.Map(this, CurrentCertificate.ResponseEfficiencyData);

            // These values are read after mapping, so their Format reflects the current setting on
            // every save.
            var limitResponseValueDisplay = CurrentCertificate.ResponseEfficiencyData.LimitResponseValue;
            var responseEfficiencyValueDisplay = CurrentCertificate.ResponseEfficiencyData.ResponseEfficiencyValue;
            var systemSuitabilityResponseValueDisplay = CurrentCertificate.ResponseEfficiencyData.SystemSuitabilityResponseValue;

            limitResponseValueDisplay.Format = responseEfficiencyValueDisplay.Format =
                systemSuitabilityResponseValueDisplay.Format =
                    Incrementation.GetFormatString();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The setting is looked up on every access rather than cached.
        /// </summary>
        public decimal Incrementation
        {
            get { return SSTRSettings.GetFormatting(SettingName.ResponseEfficiency, SettingType.Screen).Incrementation; }
        }

        public decimal Decrementation
        {
            get { return SSTRSettings.GetFormatting(SettingName.ResponseEfficiency, SettingType.Screen).Decrementation; }
        }

        #region System Suitability Response
        /// <summary>
        /// Takes the Benzoquinone average minus the ReagentWater average, e.g. 550 − 50 = 500. If
        /// either material is absent or there are no measurements, the lifted subtraction gives
        /// null.
        /// </summary>
        public virtual decimal? SystemSuitabilityResponseValue
        {
            get
            {
                return CurrentCertificate.TOCMeasurementData?.Measurements?.OfType<TOCMeasurementItem>().FirstOrDefault(m => string.Equals(m.Material, "Benzoquinone", StringComparison.InvariantCultureIgnoreCase))
                    ?.AverageValue.ActualValue -
                    CurrentCertificate.TOCMeasurementData?.Measurements?.OfType<TOCMeasurementItem>().FirstOrDefault(m => string.Equals(m.Material, "ReagentWater", StringComparison.InvariantCultureIgnoreCase))
                    ?.AverageValue.ActualValue;
            }
        }
        #endregion
        #region Limit Response
        /// <summary>
        /// Takes the Sucrose average minus the ReagentWater average, e.g. 600 − 50 = 550.
        /// </summary>
        public virtual decimal? LimitResponseValue
        {
            get
            {
                return CurrentCertificate.TOCMeasurementData?.Measurements?.OfType<TOCMeasurementItem>().FirstOrDefault(m => string.Equals(m.Material, "Sucrose", StringComparison.InvariantCultureIgnoreCase))
                    ?.AverageValue.ActualValue -
                    CurrentCertificate.TOCMeasurementData?.Measurements?.OfType<TOCMeasurementItem>().FirstOrDefault(m => string.Equals(m.Material, "ReagentWater", StringComparison.InvariantCultureIgnoreCase))
                    ?.AverageValue.ActualValue;
            }
        }
        #endregion

        #region Response Efficiency %
        public decimal? ResponseEfficiencyValue
        {
            get
            {
                // With 500 and 550 this gives 500 / 550 × 100 ≈ 90.91. Only an exact zero limit
                // yields 0. A null limit passes the check, because null != 0, and the division
                // gives null.
                return (LimitResponseValue != 0) ? (SystemSuitabilityResponseValue/LimitResponseValue)*100 : 0;
            }
        }
        #endregion

        #region Comments
        private string _comments;
        public string Comments
        {
            get { return _comments; }
            set
            {
                // Notification is raised only for CommentsLength and only on a real change, so the
                // counter updates as the text is edited.
                if (_comments != value)
                {
                    _comments = value;
                    RaisePropertyChanged(() => CommentsLength);
                }
            }
        }
        public string CommentsLength
        {
            get
            {
                // For example, 42 characters gives "42/500"; null or empty gives "0/500". The 500
                // matches the validator's limit.
                var length = Comments.IsNotNullOrEmpty() ? Comments.Length : 0;
                var max = 500;
                return string.Format("{0}/{1}", length, max);
            }
        }
        #endregion
        #endregion
    }

    public class ResponseEfficiencyVMValidator : MiraCalBaseValidator<ResponseEfficiencyVM>
    {
        public ResponseEfficiencyVMValidator()
        {
            // The rule accepts an empty string as well as null, and its message is the fixed text
            // RuleMaxLen_Comments.
            RuleFor(x => x.Comments).Length(0, 500).WithMessage(s => "RuleMaxLen_Comments");
        }
    }
}

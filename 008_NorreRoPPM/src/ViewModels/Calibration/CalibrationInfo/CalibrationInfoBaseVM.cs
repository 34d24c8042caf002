/*
 * View-model base for one calibration row: it holds the row's name, section, limit and the formula
 * strings (ResultFunc, PassFunc, IsActiveFunc), and turns name and limit into display text through
 * the Translations dictionary. Result, pass verdict, activity and model export are virtual hooks
 * that return null here, so a derived row type supplies the real rules. LimitsResult and IsActive
 * are recomputed from those hooks on every read, which is why setters raise change notifications
 * for them explicitly.
 */
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.LookupFiles;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.TypeMapping;
using NorreRo.Core;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.PPM.ViewModels.Calibration.CalibrationInfo
{
    using CalibrationInfo = PRIRONOR.Certificates.PPM.Models.CalibrationInfo.CalibrationInfo;

    public class CalibrationInfoBaseVM :
        BaseChildVM<IPPMCertificate, BaseVM<IPPMCertificate>>,
        INamedElement
    {
        public IProxy Proxy { get; }
        protected readonly ITypeMapper _mapper;
        protected readonly ICertificateDataFactory _certificateDataFactory;

        public CalibrationInfoBaseVM(
            IPPMCertificate certificate,
            IProxy proxy,
            ICertificateNavigation navigation,
            ILanguageInstance language,
            string screenName,
            IDateTimeFormatProvider dateTimeFormatProvider,
            ITypeMapper mapper,
            ICertificateDataFactory certificateDataFactory,
            BaseVM<IPPMCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
            Proxy = proxy;
            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
        }

        /// <summary>
        /// The description properties are looked up in Translations on each read, so after a
        /// language change they must be re-announced or bindings keep showing the old text.
        /// </summary>
        protected override void TranslationsUpdated()
        {
            base.TranslationsUpdated();

            RaisePropertyChanged(nameof(NameDescription));
            RaisePropertyChanged(nameof(LimitDescription));
        }

        /// <summary>
        /// Returns null here; each row type overrides this to map itself onto its own model object.
        /// </summary>
        public virtual CalibrationInfo ToModel()
        {
            return null;
        }

        protected virtual decimal? CalculateResult()
        {
            return null;
        }

        protected virtual IndicationResult? CalculatePass()
        {
            return null;
        }

        /// <summary>
        /// Null means the row has no activity rule, which IsActive below turns into true.
        /// </summary>
        protected virtual bool? CalculateIsActive()
        {
            return null;
        }

        /// <summary>
        /// The INamedElement name is the row's Name.
        /// </summary>
        public string ElementName => Name;

        public string Section { get; set; }

        public string ResultFunc { get; set; }

        public string PassFunc { get; set; }

        private string _isActiveFunc;
        public string IsActiveFunc
        {
            get => _isActiveFunc;
            // There is no equality check, so every assignment notifies, and IsActive is notified
            // too because it is derived from the hook that uses this formula.
            set
            {
                _isActiveFunc = value;
                RaisePropertyChanged(nameof(IsActiveFunc));
                RaisePropertyChanged(nameof(IsActive));
            }
        }

        public CalibrationTestParameters Parameters { get; set; }

        public string NameDescription
        {
            get
            {
                // A missing key yields an empty string rather than the key itself, so a row
                // without a "Label_" entry shows no name text.
                if (!Translations.ContainsKey($"Label_{Name}")) return string.Empty;
                return Translations[$"Label_{Name}"];
            }
        }

        private string _name;
        public string Name
        {
            get => _name;
            set
            {
                if (_name == value) return;
                _name = value;
                RaisePropertyChanged(nameof(Name));
                RaisePropertyChanged(nameof(NameDescription));
            }
        }

        public string LimitDescription
        {
            get
            {
                // Unlike NameDescription, a missing translation falls back to the raw Limit, e.g.
                // Limit "X" with no "Label_X" entry displays "X".
                if (!Translations.ContainsKey($"Label_{Limit}")) return Limit;
                return Translations[$"Label_{Limit}"];
            }
        }

        private string _limit;
        public string Limit
        {
            get => _limit;
            set
            {
                if (_limit == value) return;
                _limit = value;
                RaisePropertyChanged(nameof(Limit));
                RaisePropertyChanged(nameof(LimitDescription));
            }
        }

        /// <summary>
        /// Computed on each read, so whoever changes an input of CalculatePass must raise a change
        /// for LimitsResult.
        /// </summary>
        public IndicationResult? LimitsResult => CalculatePass();

        /// <summary>
        /// A null from CalculateIsActive counts as active, so rows without an activity rule are
        /// always active.
        /// </summary>
        public bool IsActive => CalculateIsActive() ?? true;
    }

    public class CalibrationInfoBaseVMValidator : MiraCalBaseValidator<CalibrationInfoBaseVM>
    {
        public CalibrationInfoBaseVMValidator()
        {

        }
    }
}

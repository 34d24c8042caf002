/*
 * Holds one UniCond conductivity point: a point type, a label value and a measured value, plus a
 * tolerance limit that the profile sets. From these it derives the percentage error and a
 * pass/fail result on each read rather than storing them, so each setter raises changes for the
 * derived properties that depend on it. ToModel maps the entry through the type mapper onto a
 * factory-made entry and sets the error's display format. The validator requires the point type
 * and both values.
 */
using System;
using System.Collections.ObjectModel;

using FluentValidation;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Factories;
using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.TypeMapping;

namespace NorreRo.PCC.ViewModels.Conductivity.UniCond
{
    /// <summary>
    /// A view model representing an entry for a conductivity measurement.
    /// </summary>
    public class PointChannelEntryVM : BaseChildVM<IPCCCertificate, BaseVM<IPCCCertificate>>
    {
        #region Private Variables
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly ITypeMapper _mapper;
        private OptionItem<string> _Point;
        private decimal? _LabelVal;
        private decimal? _MeasVal;
        private string _Limit;
        private decimal? _LimitVal;
        #endregion

        #region Public Properties
        /// <summary>
        /// Point type choices; the UniCond profile fills this with three unit options.
        /// </summary>
        public ObservableCollection<OptionItem<string>> AllPointTypes { get; } = new ObservableCollection<OptionItem<string>>();
        #endregion

        #region Constructors
        public PointChannelEntryVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, BaseVM<IPCCCertificate> parentVm)
            : base(
                certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
        }
        #endregion

        #region Private Methods
        private decimal? CalculateErrorVal( )
        {
            // Percentage error of the measured value relative to the label value: label 200 and
            // measured 201 give (1 / 200) * 100 = 0.5. Either value missing gives null, and a
            // label of zero gives 0 instead of dividing by zero.
            var factorVal = 100;
            return (MeasVal == null || LabelVal == null)        ? null
                 : (LabelVal == 0)                              ? 0
                 : ( ((MeasVal - LabelVal) / LabelVal) * factorVal);
        }

        private IndicationResult? CalculateResult()
        {
            // No error value means no result, so the row shows neither pass nor fail.
            if( ErrorVal == null )
            {
                return null;
            }

            // Passes only inside the closed band from -LimitVal to LimitVal: with a limit of 0.5,
            // an error of 0.5 passes and 0.51 fails. If LimitVal is null, both lifted comparisons
            // are false, so any computed error yields Fail.
            return ( ErrorVal >= -LimitVal && ErrorVal <= LimitVal)
            ? IndicationResult.Pass
            : IndicationResult.Fail;
        }
        #endregion

        #region Overrides
        protected override void TranslationsUpdated()
        {
            base.TranslationsUpdated();
            // LimitDescription reads from Translations, so a language change must refresh it even
            // though Limit itself is unchanged.
            RaisePropertyChanged("LimitDescription");
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Converts the View Model back to a simple POCO to be stored as part
        /// within the main certificate.
        /// </summary>
        /// <RetVal>The POCO PointChannelEntry object</RetVal>
        public PointChannelEntry ToModel()
        {
            var point = _mapper.Map<PointChannelEntryVM, PointChannelEntry>(this, _certificateDataFactory.CreatePointChannelEntry());

            // Caps the displayed decimals of the error at four, using the count reported by
            // GetFullDecimalCount: a count of 2 gives "F2", a count of 7 gives "F4".
            point.Error.Format = $"F{Math.Min(point.Error.ActualValue.GetFullDecimalCount(), 4)}";
            return point;
        }
        #endregion

        #region Public Properties

        public string Name { get; set; }

        /// <summary>
        /// Gets and sets the type of point being measured
        /// </summary>
        /// <RetVal></RetVal>
        /// <remarks>
        /// Initially populated from the translations
        /// ALLOWED_PCC_CONDUCTIVITY_POINTS
        /// </remarks>
        public OptionItem<string> Point
        {
            get { return _Point; }
            set
            {
                // Point feeds no derived value, so only its own change is raised.
                if( !Equals( value, _Point ) )
                {
                    _Point = value;
                    RaisePropertyChanged("Point");
                }
            }
        }
        public decimal? LabelVal
        {
            get
            {
                return _LabelVal;
            }
            set
            {
                if (!Equals(value, _LabelVal))
                {
                    _LabelVal = value;
                    RaisePropertyChanged(nameof(LabelVal));
                    // ErrorVal and PassFail both depend on the label value, so their bindings are
                    // refreshed with it; the measured value setter does the same.
                    RaisePropertyChanged(nameof(ErrorVal));
                    RaisePropertyChanged(nameof(PassFail));
                }
            }
        }

        public decimal? MeasVal
        {
            get
            {
                return _MeasVal;
            }
            set
            {
                if (!Equals(value, _MeasVal))
                {
                    _MeasVal = value;
                    RaisePropertyChanged(nameof(MeasVal));
                    RaisePropertyChanged(nameof(ErrorVal));
                    RaisePropertyChanged(nameof(PassFail));
                }
            }
        }

        public decimal? ErrorVal
        {
            get { return CalculateErrorVal(); }
        }

        public string LimitDescription
        {
            get
            {
                // Looks up the translation key made by prefixing the limit text, for example
                // "Label_0.5_PERCENT"; when no translation exists, the raw limit text is shown.
                return Translations.ContainsKey("Label_" + Limit)
                ? Translations["Label_" + Limit]
                : Limit;
            }
        }
        public string Limit
        {
            get
            {
                return _Limit;
            }
            set
            {
                if (!Equals(value, _Limit))
                {
                    _Limit = value;
                    RaisePropertyChanged(nameof(Limit));
                    // Limit is display text only and does not enter the pass/fail calculation, so
                    // PassFail is not raised here.
                    RaisePropertyChanged(nameof(LimitDescription));

                }
            }
        }
        public decimal? LimitVal
        {
            get
            {
                return _LimitVal;
            }
            set
            {
                if (Equals(value, _LimitVal))
                {
                    return;
                }
                _LimitVal = value;
                // PassFail is computed from LimitVal, so bindings to it are refreshed here.
                RaisePropertyChanged(nameof(LimitVal));
                RaisePropertyChanged(nameof(PassFail));
            }
        }
        public IndicationResult? PassFail
        {
            get { return CalculateResult(); }
        }
        #endregion Public Properties
    }
    #region Validator Classes
    /// <summary>
    /// Point Channel Entry validator class for rules on view-shown properties
    /// </summary>
    public class PointChannelEntryVMValidator : MiraCalBaseValidator<PointChannelEntryVM> {
        public PointChannelEntryVMValidator() {
            // Each message is a key string; Point, MeasVal and LabelVal must all be filled for the
            // entry to validate.
            RuleFor(x => x.Point).NotEmpty().WithMessage("RuleReq_Point");
            RuleFor(x => x.MeasVal).NotEmpty().WithMessage("RuleReq_MeasuredValue");
            RuleFor(x => x.LabelVal).NotEmpty().WithMessage("RuleReq_LabelValue");
        }
    }
    #endregion
}

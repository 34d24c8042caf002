/*
 * Holds one relay resistance reading and derives its pass or fail result from a requirement code.
 * Setting RelayReadingValue or Requirement raises change notifications for the derived ResultValue
 * and RequirementDescription too. Both are computed on each read and never stored. Name falls back
 * to the parent group's Section until it is set. ToModel maps the view model onto a fresh entry
 * from the certificate data factory.
 */
using System;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Factories;
using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.TypeMapping;

namespace NorreRo.PCC.ViewModels.Conductivity.M800M300ISM
{
    /// <summary>
    /// The parent is expected to be a RelayReadingGroupVM, which supplies the default Name.
    /// </summary>
    public class RelayReadingEntryVM : BaseChildVM<IPCCCertificate, BaseVM<IPCCCertificate>>
    {
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly ITypeMapper _mapper;

        private string _name;
        private RelayState? _state;
        private string _requirement;
        private decimal? _relayReadingValue;

        public RelayReadingEntryVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language,
            string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory,
            BaseVM<IPCCCertificate> parentVm) 
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
        }

        #region Presentation logic

        /// <summary>
        /// Null means that no verdict can be given yet. Either there is no reading, or the
        /// requirement code is not one of the two known ones.
        /// </summary>
        private IndicationResult? CalculateResult()
        {
            if (RelayReadingValue == null)
            {
                return null;
            }

            // Upper-casing makes the code match regardless of case. A null requirement falls
            // through the null-conditional to the default case.
            switch (Requirement?.ToUpperInvariant())
            {
                case "LOWER_1OHM":
                    // Strict comparison: 0.5 passes, and 1 fails.
                    return RelayReadingValue < 1 ? IndicationResult.Pass : IndicationResult.Fail;
                case "GREATER_20OHM":
                    // Strict comparison: 20 fails, and 20.1 passes.
                    return RelayReadingValue > 20 ? IndicationResult.Pass : IndicationResult.Fail;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The description comes from the translation table, so it is re-announced whenever the
        /// translations change.
        /// </summary>
        protected override void TranslationsUpdated()
        {
            base.TranslationsUpdated();
            RaisePropertyChanged(nameof(RequirementDescription));
        }

        /// <summary>
        /// The mapper fills a new entry created by the certificate data factory rather than an
        /// existing model.
        /// </summary>
        public RelayReadingEntry ToModel()
        {
            return _mapper.Map<RelayReadingEntryVM, RelayReadingEntry>(this, _certificateDataFactory.CreateRelayReadingEntry());
        }

        #endregion

        /// <summary>
        /// Uses the translation for "Label_" plus the code when one exists, and otherwise shows the
        /// raw code. For example, LOWER_1OHM displays its label if "Label_LOWER_1OHM" is defined.
        /// </summary>
        public string RequirementDescription => Translations.ContainsKey("Label_" + Requirement) ? Translations["Label_" + Requirement] : Requirement;

        /// <summary>
        /// Recomputed on every read, so it is only as current as the last notification raised for
        /// it.
        /// </summary>
        public IndicationResult? ResultValue => CalculateResult();

        public string Name
        {
            // An explicitly set name wins. Otherwise the parent group's Section is used, or null
            // if the parent is not a relay reading group.
            get { return _name ?? (ParentVM as RelayReadingGroupVM)?.Section; }
            set
            {
                if (Equals(value, _name))
                {
                    return;
                }
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public RelayState? State
        {
            get { return _state; }
            set
            {
                if (Equals(value, _state))
                {
                    return;
                }
                _state = value;
                RaisePropertyChanged(nameof(State));
            }
        }

        public string Requirement
        {
            get { return _requirement; }
            set
            {
                if (Equals(value, _requirement))
                {
                    return;
                }
                _requirement = value;
                RaisePropertyChanged(nameof(Requirement));
                // RequirementDescription depends on Requirement, so bindings to it are refreshed
                // as well.
                RaisePropertyChanged(nameof(RequirementDescription));
            }
        }

        public decimal? RelayReadingValue
        {
            get { return _relayReadingValue; }
            set
            {
                if (Equals(value, _relayReadingValue))
                {
                    return;
                }
                _relayReadingValue = value;
                RaisePropertyChanged(nameof(RelayReadingValue));
                // ResultValue depends on the reading, so bindings showing the pass or fail result
                // update together with the value.
                RaisePropertyChanged(nameof(ResultValue));
            }
        }
    }
}

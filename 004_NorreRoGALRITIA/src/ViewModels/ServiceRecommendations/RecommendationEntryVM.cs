/*
 * One selectable service recommendation, identified by a key. Its labels come from the
 * translations, and its on/off state is read back as a model entry when the parent screen saves.
 */
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.GALRITIA.Contracts;
using PRIRONOR.Certificates.GALRITIA.Models;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;

namespace NorreRo.GALRITIA.ViewModels.ServiceRecommendations
{
    public class RecommendationEntryVM : BaseChildVM<IPHIRCertificate, ServiceRecommendationsVM>
    {
        private bool _optionIsSet;

        public RecommendationEntryVM()
        { }

        public RecommendationEntryVM(IPHIRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, 
			ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, 
			ServiceRecommendationsVM parentVm, string entryKey) : base(certificate, 
			proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
            RecommendationKey = entryKey;
        }

        public string RecommendationKey { get; }

        /// <summary>
        /// Labels are looked up by prefixing the key: for a key K, the option label is
        /// Translations["Label_Option_K"] and the details label is
        /// Translations["Label_OptionDescr_K"].
        /// </summary>
        public string OptionLabel => Translations["Label_Option_" + RecommendationKey];

        public string DetailsLabel => Translations["Label_OptionDescr_" + RecommendationKey];

        public bool OptionIsSet
        {
            get { return _optionIsSet; }
            set
            {
                // Assigning the current value again is ignored, so change notification fires only
                // on an actual change.
                if (_optionIsSet == value) return;
                _optionIsSet = value;
                RaisePropertyChanged(() => OptionIsSet);
            }
        }

        /// <summary>
        /// Both labels are computed from Translations and have no setters, so they are re-announced
        /// here for bound views to refresh them when translations are updated.
        /// </summary>
        protected override void TranslationsUpdated()
        {
            base.TranslationsUpdated();

            RaisePropertyChanged(() => OptionLabel);
            RaisePropertyChanged(() => DetailsLabel);
        }

        public ServiceRecommendationEntry GetServiceRecommendation()
        {
            return new ServiceRecommendationEntry
            {
                RecommendationKey = RecommendationKey,
                IsSet = OptionIsSet
            };
        }
    }
}

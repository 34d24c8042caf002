/*
 * Nine service intervals declared from most to least frequent, OnceAWeek = 0 through Annually = 8,
 * so numeric order follows interval length. Most description keys repeat the member name, but
 * FourTimesAYear, ThreeTimesAYear and TwiceAYear use keys ending in _4TimesAYear, _3TimesAYear and
 * _Twiceayear. For those three, the key cannot be rebuilt from the member name.
 */
#pragma warning disable 1591
using System.Resources;
using PRIRONOR.Certificates.Common.Attributes;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CLV.Models {

    public enum ServiceRecommendationFrequencyOptions {

        [LocalizedDescription("ServiceRecommendationFrequencyOptions_OnceAWeek", typeof(LanguageResources))]
        OnceAWeek,

        [LocalizedDescription("ServiceRecommendationFrequencyOptions_EveryOtherWeek", typeof(LanguageResources))]
        EveryOtherWeek,

        [LocalizedDescription("ServiceRecommendationFrequencyOptions_OnceAMonth", typeof(LanguageResources))]
        OnceAMonth,

        [LocalizedDescription("ServiceRecommendationFrequencyOptions_Every6Weeks", typeof(LanguageResources))]
        Every6Weeks,

        [LocalizedDescription("ServiceRecommendationFrequencyOptions_EveryOtherMonth", typeof(LanguageResources))]
        EveryOtherMonth,

        [LocalizedDescription("ServiceRecommendationFrequencyOptions_4TimesAYear", typeof(LanguageResources))]
        FourTimesAYear,

        [LocalizedDescription("ServiceRecommendationFrequencyOptions_3TimesAYear", typeof(LanguageResources))]
        ThreeTimesAYear,

        [LocalizedDescription("ServiceRecommendationFrequencyOptions_Twiceayear", typeof(LanguageResources))]
        TwiceAYear,

        [LocalizedDescription("ServiceRecommendationFrequencyOptions_Annually", typeof(LanguageResources))]
        Annually
    }
}
#pragma warning restore 1591

/*
 * Two language choices, English = 0 and French = 1, each tied to a localized description key in
 * LanguageResources.
 */
using System.Resources;
using PRIRONOR.Certificates.Common.Attributes;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CLV.Models
{
    public enum LanguagePreference
    {
        [LocalizedDescription("LanguagePreference_English", typeof(LanguageResources))]
        English,
        [LocalizedDescription("LanguagePreference_French", typeof(LanguageResources))]
        French
    }
}

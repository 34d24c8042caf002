/*
 * Two acceptance view models that add nothing to AcceptanceVM except how the reagent assessment
 * value is found. Each constructor passes every dependency to the base unchanged. Each class
 * overrides ReagentAssessmentValue to read the actual TOC value of the reagent-water measurement,
 * and the two differ only in which measurement item type they accept.
 */
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.SSTR.Services.Acceptance;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.SSTR.Models;
using PRIRONOR.Certificates.SSTR.Models.Factories;
using PRIRONOR.TypeMapping;

namespace NorreRo.SSTR.ViewModels.Acceptance
{
    public class Acceptance5000TOCiVM : AcceptanceVM
    {
        public Acceptance5000TOCiVM(ISSTRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IAcceptanceCalculations acceptanceCalculations) : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, acceptanceCalculations)
        {
        }

        /// <summary>
        /// Keeps only TOCMeasurementItem5000TOCi items, so items of other types are skipped, then
        /// takes the first whose Material equals "ReagentWater" ignoring case under the invariant
        /// culture, so "reagentwater" also matches. Null measurement data, a null list or no match
        /// gives null, and with two matches the earlier one in list order wins.
        /// </summary>
        public override decimal? ReagentAssessmentValue => CurrentCertificate.TOCMeasurementData?.Measurements?.OfType<TOCMeasurementItem5000TOCi>().FirstOrDefault(m => string.Equals(m.Material, "ReagentWater", System.StringComparison.InvariantCultureIgnoreCase))?.TOCValue.ActualValue;
    }

    public class Acceptance6000TOCiVM : AcceptanceVM
    {
        public Acceptance6000TOCiVM(ISSTRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IAcceptanceCalculations acceptanceCalculations) : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, acceptanceCalculations)
        {
        }

        /// <summary>
        /// The same lookup restricted to TOCMeasurementItem6000TOCi items, so a list holding only
        /// 5000TOCi items yields null here.
        /// </summary>
        public override decimal? ReagentAssessmentValue => CurrentCertificate.TOCMeasurementData?.Measurements?.OfType<TOCMeasurementItem6000TOCi>().FirstOrDefault(m => string.Equals(m.Material, "ReagentWater", System.StringComparison.InvariantCultureIgnoreCase))?.TOCValue.ActualValue;
    }
}

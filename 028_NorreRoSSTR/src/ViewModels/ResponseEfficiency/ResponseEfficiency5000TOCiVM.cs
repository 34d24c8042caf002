/*
 * Computes two response values for a 5000TOCi certificate, each as a standard's TOC reading minus
 * the reagent-water reading. Both properties keep only 5000TOCi measurement items and match
 * material names ignoring case. Each takes the first matching item. Reading either property throws
 * InvalidOperationException when the certificate's device model is not 5000TOCi, compared ignoring
 * case.
 */
using NorreRo.Core;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.SSTR.Models;
using PRIRONOR.Certificates.SSTR.Models.Factories;
using PRIRONOR.TypeMapping;
using System;
using System.Linq;

namespace NorreRo.SSTR.ViewModels.ResponseEfficiency
{
    public class ResponseEfficiency5000TOCiVM : ResponseEfficiencyVM
    {
        public ResponseEfficiency5000TOCiVM(ISSTRCertificate certificate, IProxy proxy,
            ICertificateNavigation navigation, ILanguageInstance language, string screenName,
            IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory)
        {
        }

        /// <summary>
        /// Benzoquinone minus ReagentWater, using lifted decimal? subtraction: missing measurement
        /// data or a missing item on either side gives null rather than an error. Example: 0.52 -
        /// 0.02 = 0.50.
        /// </summary>
        public override decimal? SystemSuitabilityResponseValue => string.Equals(this.CurrentCertificate.Device.Model, "5000TOCi", StringComparison.InvariantCultureIgnoreCase)
                                                        ? this.CurrentCertificate.TOCMeasurementData?.Measurements?.OfType<TOCMeasurementItem5000TOCi>().FirstOrDefault(m => string.Equals(m.Material, "Benzoquinone", StringComparison.InvariantCultureIgnoreCase))?.TOCValue.ActualValue
                                                        - this.CurrentCertificate.TOCMeasurementData?.Measurements?.OfType<TOCMeasurementItem5000TOCi>().FirstOrDefault(m => string.Equals(m.Material, "ReagentWater", StringComparison.InvariantCultureIgnoreCase))?.TOCValue.ActualValue
                                                        : throw new InvalidOperationException("Invalid model");

        /// <summary>
        /// Same rule with Sucrose as the standard. Example: Sucrose 0.55, ReagentWater 0.02 gives
        /// 0.53; no Sucrose item gives null.
        /// </summary>
        public override decimal? LimitResponseValue => string.Equals(this.CurrentCertificate.Device.Model, "5000TOCi", StringComparison.InvariantCultureIgnoreCase)
                                                        ? this.CurrentCertificate.TOCMeasurementData?.Measurements?.OfType<TOCMeasurementItem5000TOCi>().FirstOrDefault(m => string.Equals(m.Material, "Sucrose", StringComparison.InvariantCultureIgnoreCase))?.TOCValue.ActualValue
                                                        - this.CurrentCertificate.TOCMeasurementData?.Measurements?.OfType<TOCMeasurementItem5000TOCi>().FirstOrDefault(m => string.Equals(m.Material, "ReagentWater", StringComparison.InvariantCultureIgnoreCase))?.TOCValue.ActualValue
                                                        : throw new InvalidOperationException("Invalid model");
    }
}

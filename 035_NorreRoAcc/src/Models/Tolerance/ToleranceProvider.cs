using System;
using NorreRo.Core;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;
using TestLoad = NorreRo.Core.Models.TestLoad;

namespace NorreRo.Acc.Models.Tolerance
{
    /// <summary>
    /// Gives a test point of an ACC test its tolerance under the certificate's tolerance annex.
    /// </summary>
    public interface IToleranceProvider
    {
        /// <param name="deviation">The point's deviation the limit is judged against.</param>
        /// <param name="stdDeviation">The standard deviation (Handbook 44 repeatability), or null.</param>
        /// <param name="isToleranceEditable">The limit is the one the technician enters (customer annex).</param>
        /// <param name="assessOnlyForMaintenanceTolerance">A Handbook 44 point is judged on its maintenance limit alone.</param>
        ToleranceBase GetToleranceComponent(IAccCertificate certificate, Action updateMaximumDeviation, Action updateDeviation,
            Func<double?> deviation, Func<double?> stdDeviation, TestLoad testLoad, TestType testType, bool isToleranceEditable,
            bool assessOnlyForMaintenanceTolerance, int testPoint);
    }

    /// <summary>
    /// The annex decides the limit: the manufacturer's settings of the device, OIML R76 or Handbook
    /// 44 intervals (initial verification/acceptance or in service/maintenance, as the method
    /// chose), a limit the customer gives, or none.
    /// </summary>
    public class ToleranceProvider : IToleranceProvider
    {
        public ToleranceBase GetToleranceComponent(IAccCertificate certificate, Action updateMaximumDeviation, Action updateDeviation,
            Func<double?> deviation, Func<double?> stdDeviation, TestLoad testLoad, TestType testType, bool isToleranceEditable,
            bool assessOnlyForMaintenanceTolerance, int testPoint)
        {
            var annex = certificate.SelectedToleranceAnnex;
            var option = certificate.CurrentOption;
            var device = certificate.Device;
            var load = testLoad?.Load;
            var display = certificate.SelectedDisplayMode;
            double? safetyFactor = option == Options.AsLeft ? certificate.SafetyFactorAsLeft?.Actual : certificate.SafetyFactorAsFound?.Actual;

            if (annex.HasFlag(ToleranceType.Manufacturer))
                return new ManufacturerTolerance(certificate, annex, option, updateMaximumDeviation, updateDeviation, deviation, load, false, device,
                    null, safetyFactor, display, testType, testPoint, Proxy.Current.Get<IVerificationTolerancesProcess>());
            if (annex.HasFlag(ToleranceType.Hb44))
                return new Hb44Tolerance(certificate, annex, option, updateMaximumDeviation, updateDeviation, deviation, stdDeviation, load,
                    certificate.UseHb44MaintenanceTolerance, device, null, safetyFactor, display,
                    assessOnlyForMaintenanceTolerance || (certificate.UseHb44MaintenanceTolerance && !certificate.UseHb44AcceptanceTolerance),
                    testType, testPoint, Proxy.Current.Get<IVerificationTolerancesProcess>());
            if (annex.HasFlag(ToleranceType.Oiml))
                return new OimlTolerance(certificate, annex, option, updateMaximumDeviation, updateDeviation, deviation, load,
                    certificate.UseOimlInServiceToleranceType, device, null, safetyFactor, display, certificate.UseOIMLBothToleranceTypes,
                    testType, testPoint, Proxy.Current.Get<IVerificationTolerancesProcess>());
            if (annex.HasFlag(ToleranceType.Customer) && isToleranceEditable)
                return new CustomTolerance(certificate, annex, option, updateMaximumDeviation, deviation, load, device, display, testType, testPoint);
            return new NoTolerance(certificate, annex, option, updateMaximumDeviation, load, null, safetyFactor, display, device, testPoint);
        }
    }
}

using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.SSTR.Models.Specification;

namespace PRIRONOR.Certificates.SSTR.Models
{
    /// <summary>
    /// A certificate carries its system definition, solution, TOC measurement, response efficiency
    /// and acceptance sections alongside the common customer, device and specification.
    /// </summary>
    public interface ISSTRCertificate : ICertificate<SSTRCustomer, SSTRDevice, SSTRSpecificationData>
    {
        /// <summary> Whether the certificate was resumed (the screens keep what it stored). </summary>
        bool IsResumed { get; set; }

        /// <summary>
        /// Typed as the abstract base so any analyzer model's definition can be held here.
        /// </summary>
        SystemDefinitionBase SystemDefinitionData { get; set; }

        SolutionData SolutionData { get; set; }

        TOCMeasurementData TOCMeasurementData { get; set; }

        ResponseEfficiencyData ResponseEfficiencyData { get; set; }

        AcceptanceData AcceptanceData { get; set; }
    }
}

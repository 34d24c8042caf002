/*
 * Contracts for the PHIR certificate model. The certificate adds condition checklist entries,
 * service recommendations, a report date and comments to the common certificate shape. The
 * customer and the device can each take values from specification data. The specification data
 * holds a customer section and keeps the last ArmService specification, so a later save writes
 * back to it.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.GALRITIA.Models;
using PRIRONOR.Certificates.GALRITIA.Specification;
using System;

namespace PRIRONOR.Certificates.GALRITIA.Contracts
{
    #region IPHIRCertificate

    public interface IPHIRCertificate : ICertificate<GALRITIACustomer, GALRITIADevice, GALRITIASpecification>, IHasSpecification
    {
        ConditionReportEntry[] ConditionReportEntries { get; set; }
        ServiceRecommendationEntry[] ServiceRecommendations { get; set; }
        DateTime? ReportDate { get; set; }
        string Comments { get; set; }
    }
    #endregion

    #region IPHIRCustomer

    public interface IPHIRCustomer : ICertificateCustomer
    {
        string Address3 { get; set; }
        string TagId { get; set; }
        string PartNumber { get; set; }
        string Email { get; set; }
        string Title { get; set; }
        /// <summary>
        /// The certificate calls this only for a new certificate whose specification is marked for
        /// use.
        /// </summary>
        void ApplySpecification(IPHIRSpecificationData specification);
    }

    #endregion

    #region IPHIRDevice

    public interface IPHIRDevice : ICertificateDevice
    {
        void ApplySpecification(IPHIRSpecificationData specification);
    }

    #endregion

    #region IPHIRSpecificationData

    public interface IPHIRSpecificationData : ISpecificationData
    {
        GALRITIASpecDataCustomer CustomerData { get; set; }

        /// <summary>
        /// Keeps the specification record so a later save reuses it instead of creating a new one.
        /// </summary>
        void StoreLastSpecification(Common.ArmService.Specification specification);
    }

    #endregion
}

/*
 * Adds its own contact fields and two string identifiers to the shared certificate customer, which
 * can be built empty or from a service customer and device.
 */
using PRIRONOR.Certificates.Common.Models;
using Extensions = PRIRONOR.Certificates.Common.Utils.Extensions;

namespace PRIRONOR.Certificates.ACC.Models
{
    [System.Serializable]
    public class AccCustomer : CertificateCustomer, IAccCustomer
    {
        public AccCustomer() { }
        public AccCustomer(PRIRONOR.Certificates.Common.ArmService.Customer customer, PRIRONOR.Certificates.Common.ArmService.Device device) : base(customer, device) { }

        /// <summary>
        /// Declaring these with new hides the base properties, so code holding a base-typed
        /// reference reads the base values, not these.
        /// </summary>
        public new string ContactName { get; set; }
        public new string ContactEmail { get; set; }
        public new string ContactPhone { get; set; }

        public string UlrNumber { get; set; }
        public string AssignmentId { get; set; }
    }
}

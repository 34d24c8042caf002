using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.ACC.Models
{
    ///<summary>
    /// IAccCustomer
    ///<summary>
    public interface IAccCustomer : ICertificateCustomer
    {
        #region serialized
        /// <summary>
        /// Customer contact details, also present in the specification data.
        /// </summary>
        string ContactName { get; set; }
        string ContactEmail { get; set; }
        string ContactPhone { get; set; }
        /// <summary>
        /// Must be unrounded
        /// Format in UI: 000 000 000
        /// </summary>
        string UlrNumber { get; set; }
        /// <summary>
        /// Assignment identifier stored with the customer.
        /// </summary>
        string AssignmentId { get; set; }
        #endregion
    }
}

using JetBrains.Annotations; // CanBeNull
using PRIRONOR.Certificates.Common.Diagnostics; // DebuggerExtensions
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.TypeMapping;
using System; // Serializable
using System.Diagnostics; // DebuggerDisplay
using System.Xml.Serialization; // XmlIgnore

namespace PRIRONOR.Certificates.PCC.Models
{
    /// <summary>
    /// This is the customer part of the certificate. It is filled from the specification's customer
    /// data, and StoreSpecificationData maps it back the other way.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
    public class PCCCustomer : IPCCCustomer
    {
        /// <summary>
        /// This text is shown only by the debugger and does not affect the serialized output.
        /// </summary>
        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        /// <summary>
        /// The Type Mapper class for mapping models of different types.
        /// </summary>
        /// <value>The mapper.</value>
        [XmlIgnore]
        public ITypeMapper Mapper { get; set; }

        /// <summary>
        /// The Location Number.
        /// </summary>
        public string LocationNumber { get; set; }

        /// <summary>
        /// The Name.
        /// </summary>
        [CanBeNull]
        public string Name { get; set; }

        #region Address

        /// <summary>
        /// The Address 1.
        /// </summary>
        [CanBeNull]
        public string Address1 { get; set; }

        /// <summary>
        /// The Address 2.
        /// </summary>
        [CanBeNull]
        public string Address2 { get; set; }

        /// <summary>
        /// The Address 3.
        /// </summary>
        [CanBeNull]
        public string Address3 { get; set; }

        /// <summary>
        /// The Address 4.
        /// </summary>
        [CanBeNull]
        public string Address4 { get; set; }

        /// <summary>
        /// The City.
        /// </summary>
        [CanBeNull]
        public string City { get; set; }

        /// <summary>
        /// The State.
        /// </summary>
        [CanBeNull]
        public string State { get; set; }

        /// <summary>
        /// The Country.
        /// </summary>
        [CanBeNull]
        public string Country { get; set; }

        /// <summary>
        /// The Postal Code.
        /// </summary>
        [CanBeNull]
        public string PostalCode { get; set; }

        /// <summary>
        /// The Phone Number.
        /// </summary>
        [CanBeNull]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// The Contact.
        /// </summary>
        [CanBeNull]
        public string Contact { get; set; }

        /// <summary>
        /// The Building.
        /// </summary>
        [CanBeNull]
        public string Building { get; set; }

        /// <summary>
        /// The Room.
        /// </summary>
        [CanBeNull]
        public string Room { get; set; }

        /// <summary>
        /// The Floor.
        /// </summary>
        [CanBeNull]
        public string Floor { get; set; }

        #endregion

        /// <summary>
        /// The Order Number.
        /// </summary>
        [CanBeNull]
        public string OrderNumber { get; set; }

        /// <summary>
        /// The Customer Contact Name.
        /// </summary>
        [CanBeNull]
        public string CustomerContactName { get; set; }

        /// <summary>
        /// The Customer Title.
        /// </summary>
        [CanBeNull]
        public string CustomerTitle { get; set; }

        /// <summary>
        /// The Customer's Email.
        /// </summary>
        [CanBeNull]
        public string CustomerEmail { get; set; }

        /// <summary>
        /// The Customer Phone.
        /// </summary>
        [CanBeNull]
        public string CustomerPhone { get; set; }

        /// <summary>
        /// The Procedure.
        /// </summary>
        [CanBeNull]
        public string Procedure { get; set; }

        /// <summary>
        /// Applies the specified PCC specification to this instance.
        /// </summary>
        /// <param name="specification">The specification.</param>
        public void ApplySpecification([CanBeNull] IPCCSpecificationData specification)
        {
            // When there is no specification, or it holds no customer data, the values already
            // entered are kept unchanged.
            if (specification?.CustomerData == null)
            {
                return;
            }
            // This overwrites the mapped fields on this instance with the specification values;
            // Mapper must already be set.
            Mapper.Map(specification.CustomerData, this);
        }
    }
}

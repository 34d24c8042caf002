using System;
using System.Diagnostics;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.GALRITIA.Contracts;
using PRIRONOR.Certificates.GALRITIA.Specification;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.GALRITIA.Models
{
    /// <summary>
    /// The customer of a health inspection report; the saved customer data of the specification
    /// is applied over it through the mapper.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class GALRITIACustomer : IPHIRCustomer
    {
        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        [XmlIgnore]
        [MustWire]
        public ITypeMapper Mapper { get; set; }

        public string LocationNumber { get; set; }
        public string Name { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string PostalCode { get; set; }
        public string PhoneNumber { get; set; }
        public string Contact { get; set; }
        public string Building { get; set; }
        public string Room { get; set; }
        public string Floor { get; set; }
        public string OrderNumber { get; set; }
        public string TagId { get; set; }
        public string PartNumber { get; set; }
        public string Email { get; set; }
        public string Title { get; set; }

        /// <summary>
        /// Without a specification or its customer data the entered values stay as they are.
        /// </summary>
        public void ApplySpecification(IPHIRSpecificationData specification)
        {
            if (specification?.CustomerData == null)
            {
                return;
            }
            Mapper.Map<GALRITIASpecDataCustomer, GALRITIACustomer>(specification.CustomerData, this);
        }
    }
}

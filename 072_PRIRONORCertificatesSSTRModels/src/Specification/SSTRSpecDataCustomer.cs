/*
 * Holds the customer contact fields stored in an SSTR specification. It is XML serializable, and
 * it can copy another instance's values onto itself through the injected mapper.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.SSTR.Models.Specification
{
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SSTRSpecDataCustomer
    {
        [DebuggerHidden]
        string DebuggerDisplay { get { return this.GetDebuggerDisplay(); } }

        /// <summary>
        /// XmlIgnore keeps the mapper out of the XML, so after deserialization Mapper must be
        /// assigned again before ApplySpecification gets non-null input.
        /// </summary>
        [XmlIgnore]
        public ITypeMapper Mapper { get; set; }

        public string CustomerContactName { get; set; }

        public string CustomerTitle { get; set; }

        public string CustomerEmail { get; set; }

        public string CustomerPhone { get; set; }

        public string Procedure { get; set; }

        public void ApplySpecification(SSTRSpecDataCustomer specification)
        {
            // A null specification returns early and leaves every field unchanged.
            if (specification == null)
            {
                return;
            }

            // Maps the source onto this existing instance, so its values replace the current ones
            // in place.
            Mapper.Map(specification, this);
        }
    }
}

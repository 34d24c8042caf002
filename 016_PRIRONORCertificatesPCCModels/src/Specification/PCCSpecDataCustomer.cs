using System;
using System.Diagnostics;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.PCC.Specification
{

    /// <summary>
    /// Customer part of a reusable specification; it is serialized into the specification XML.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class PCCSpecDataCustomer
    {
        public PCCSpecDataCustomer()
        { }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();
    
        /// <summary>
        /// Must be set before ApplySpecification is called. XmlIgnore keeps it out of the stored
        /// XML.
        /// </summary>
        [XmlIgnore] public ITypeMapper Mapper { get; set; }

        public string CustomerContactName { get; set; }
        public string CustomerTitle { get; set; }
        public string CustomerEmail { get; set; }
        public string CustomerPhone { get; set; }
        
        public string Procedure { get; set; }
        

        /// <summary>
        /// Copies the specification's values onto this instance. A null specification leaves every
        /// field unchanged.
        /// </summary>
        public void ApplySpecification(PCCSpecDataCustomer specification)
        {
            if (specification == null) { return; }
            Mapper.Map(specification, this);
        }
    }
}

/*
 * Customer contact details stored inside the specification, so a new certificate for the same
 * device can reuse them. The certificate fills it from its customer through the type mapper. It
 * can also copy another instance's values into itself.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.GALRITIA.Specification
{
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
	public class GALRITIASpecDataCustomer
    {
        #region Constructors

        public GALRITIASpecDataCustomer()
        {
        }

        #endregion

        #region Properties

        [DebuggerHidden]
        private string DebuggerDisplay
        {
            get
            {
                return this.GetDebuggerDisplay();
            }
        }

        /// <summary>
        /// Must be wired before ApplySpecification runs; it is left out of the XML.
        /// </summary>
        [XmlIgnore]
        [MustWire]
        public ITypeMapper Mapper { get; set; }

        public string CustomerContactName { get; set; }

        public string CustomerTitle { get; set; }

        public string CustomerEmail { get; set; }

        public string CustomerPhone { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// A null argument leaves this instance unchanged. Otherwise the mapper copies the
        /// argument's values onto this same object.
        /// </summary>
        public void ApplySpecification(GALRITIASpecDataCustomer specification)
        {
            if (specification == null)
            {
                return;
            }

            this.Mapper.Map(specification, this);
        }

        #endregion
    }
}

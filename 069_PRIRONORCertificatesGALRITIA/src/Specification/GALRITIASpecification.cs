/*
 * Specification data for one PHIR device, stored through ArmService. It carries the customer
 * section and a ShouldUse flag that decides whether a new certificate takes that customer. It also
 * keeps the last ArmService specification record, so that saves update that record. The
 * certificate fills the customer section before calling Save.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;
using static PRIRONOR.Certificates.Common.Utils.Extensions;
using PRIRONOR.Certificates.GALRITIA.Contracts;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.GALRITIA.Specification
{
	[Serializable]
	[DebuggerDisplay("{DebuggerDisplay,nq}")]
	public class GALRITIASpecification : ISpecificationData, IPHIRSpecificationData
    {
        #region Private Fields

        [XmlIgnore]
        private Common.ArmService.Specification _specification;

        #endregion

        #region Constructors

        public GALRITIASpecification()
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

        [XmlIgnore]
        [MustWire]
        public IArmService ArmService { get; set; }

        public GALRITIASpecDataCustomer CustomerData { get; set; }

        public string Version => "1.0.0.0";

        /// <summary>
        /// Cleared when the certificate is resumed, and checked when a specification is loaded.
        /// </summary>
        public bool ShouldUse { get; set; }

        #endregion

        #region Methods

        public void StoreLastSpecification(Common.ArmService.Specification specification)
        {
            this._specification = specification;
        }

        public void Save()
		{
			// With no stored record, a new one is created. Its Data is always replaced with this
			// object's serialized XML text.
			var specification = this._specification ?? new Common.ArmService.Specification();
			specification.Data = this.XmlSerialize<IPHIRCertificate>().ToString();
			this.ArmService.SaveSpecification(specification);
			// Keeps the saved record, so the next Save sends the same object again instead of a
			// new one.
			this._specification = specification;
		}

		public void VerifyChanges(INotifyPropertyChanged viewModel)
		{
		}

        #endregion

    }
}

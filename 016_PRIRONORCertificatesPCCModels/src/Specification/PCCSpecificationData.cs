using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using Castle.Core;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.CastleWindsor.Extensions;

namespace PRIRONOR.Certificates.PCC.Specification
{
    /// <summary>
    /// The saved defaults of a PCC certificate for one device and certificate name.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    [XmlInclude(typeof(PCCSpecDataCustomer))]
    public class PCCSpecificationData : IPCCSpecificationData
    {
        /// <summary>
        /// The specification last loaded or saved; Save updates it, so the stored record is reused.
        /// </summary>
        private Common.ArmService.Specification _specification;

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        [XmlIgnore]
        [MustWire]
        public IArmService ArmService { get; set; }

        public string Version => "1.0.0.0";

        public bool ShouldUse { get; set; }

        [DoNotWire]
        public PCCSpecDataCustomer CustomerData { get; set; }

        public void StoreLastSpecification(Common.ArmService.Specification specification)
        {
            _specification = specification;
        }

        public void Save()
        {
            var specification = _specification ?? new Common.ArmService.Specification();
            specification.Data = this.XmlSerialize<IPCCCertificate>().ToString();
            ArmService.SaveSpecification(specification);
            _specification = specification;
        }

        public void VerifyChanges(INotifyPropertyChanged viewModel)
        {
        }
    }
}

/*
 * Holds the device fields that appear on the certificate, serialized to XML. The certificate
 * either builds it through the device factory or refreshes it with new ArmService data through
 * Initialize. Its ApplySpecification method has an empty body, so loading a specification changes
 * no device field.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.GALRITIA.Contracts;
using Castle.Core;
using PRIRONOR.CastleWindsor.Extensions;

namespace PRIRONOR.Certificates.GALRITIA.Models
{
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class GALRITIADevice : IPHIRDevice
    {
        public GALRITIADevice()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay
        {
            get
            {
                return this.GetDebuggerDisplay();
            }
        }

        /// <summary>
        /// Excluded from XML and from wiring; holds only the latest ArmService device passed to
        /// Initialize.
        /// </summary>
        [XmlIgnore]
        [DoNotWire]
        public Common.ArmService.Device StoredDevice { get; set; }

        public string ModelType { get; set; }
        public string Model { get; set; }
        public string Manufacturer { get; set; }
        public string SerialNumber { get; set; }
        public string TerminalAssetNumber { get; set; }
        public string TerminalModel { get; set; }
        public string TerminalSerialNumber { get; set; }
        public string AssetNumber { get; set; }
        public string AlternateModelName { get; set; }
        public string AlternateAssetID { get; set; }

        /// <summary>
        /// Stores the reference and leaves every string field as it was.
        /// </summary>
        public void Initialize(Common.ArmService.Device device)
        {
            StoredDevice = device;
        }

        public void ApplySpecification(IPHIRSpecificationData specification)
        {
        }
    }
}

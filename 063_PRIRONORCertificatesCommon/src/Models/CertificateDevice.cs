using System;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.ArmService;

namespace PRIRONOR.Certificates.Common.Models
{
    /// <summary>
    /// The device of a certificate: the identifying fields copied from the registry device, which
    /// is kept (not serialized) in StoredDevice.
    /// </summary>
    [Serializable]
    public abstract class CertificateDevice : ICertificateDevice
    {
        //default constructor for serializing
        protected CertificateDevice()
        {
        }

        protected CertificateDevice(Device device)
        {
            if (device == null) throw new ArgumentNullException(nameof(device));
            StoredDevice = device;
            Model = device.ModelName;
            Manufacturer = device.Manufacturer;
            SerialNumber = device.SerialNumber;
            AssetNumber = device.AssetNumber;
            TerminalModel = device.TerminalModel;
            TerminalSerialNumber = device.TerminalSerialNumber;
            TerminalAssetNumber = device.TerminalAssetNumber;
            AlternateModelName = device.AlternateModelName;
            AlternateAssetID = device.AlternateAssetId;
        }

        [XmlIgnore]
        public Device StoredDevice { get; set; }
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
        /// Links the registry device again, e.g. after the certificate was read back from XML.
        /// </summary>
        public virtual void Initialize(Device device)
        {
            StoredDevice = device;
        }
    }
}

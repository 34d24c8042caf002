using JetBrains.Annotations; // CanBeNull
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Diagnostics; // DebuggerExtensions
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.TypeMapping;
using Castle.Core;
using System; // Serializable
using System.Diagnostics; // DebuggerDisplay
using System.Xml.Serialization; // XmlIgnore

namespace PRIRONOR.Certificates.PCC.Models
{
    /// <summary>
    /// This holds the device fields written into the certificate. The DSM device object itself is
    /// kept only in memory and is excluded from XML.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
    public class PCCDevice : IPCCDevice
    {
        /// <summary>
        /// This text is shown only by the debugger.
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
        /// The Device.
        /// </summary>
        /// <value>The device.</value>
        /// <returns>The device.</returns>
        [DoNotWire, CanBeNull, XmlIgnore]
        public Device StoredDevice { get; set; }

        /// <summary>
        /// The Model.
        /// </summary>
        [CanBeNull]
        public string Model { get; set; }

        /// <summary>
        /// The Model Type.
        /// </summary>
        [CanBeNull]
        public string ModelType { get; set; }

        /// <summary>
        /// The supported model the model name names (case ignored); null for a model the
        /// calibration screens do not know.
        /// </summary>
        [XmlIgnore]
        public PCCSupportedDeviceModel? DeviceModel =>
            Enum.TryParse(Model, true, out PCCSupportedDeviceModel model) && Enum.IsDefined(typeof(PCCSupportedDeviceModel), model) ? model : (PCCSupportedDeviceModel?)null;

        /// <summary>
        /// The Manufacturer.
        /// </summary>
        [CanBeNull]
        public string Manufacturer { get; set; }

        /// <summary>
        /// The Serial Number.
        /// </summary>
        [CanBeNull]
        public string SerialNumber { get; set; }

        /// <summary>
        /// The Terminal Asset Number.
        /// </summary>
        [CanBeNull]
        public string TerminalAssetNumber { get; set; }

        /// <summary>
        /// The Terminal Model.
        /// </summary>
        [CanBeNull]
        public string TerminalModel { get; set; }

        /// <summary>
        /// The Terminal Serial Number.
        /// </summary>
        [CanBeNull]
        public string TerminalSerialNumber { get; set; }

        /// <summary>
        /// The Asset Number.
        /// </summary>
        [CanBeNull]
        public string AssetNumber { get; set; }

        /// <summary>
        /// The Alternate Model Name.
        /// </summary>
        [CanBeNull]
        public string AlternateModelName { get; set; }

        /// <summary>
        /// The Alternate Asset ID.
        /// </summary>
        [CanBeNull]
        public string AlternateAssetID { get; set; }

        /// <summary>
        /// Initializes the specified DSM device.
        /// </summary>
        /// <param name="device">The device.</param>
        public void Initialize(Device device) => StoredDevice = device;

        /// <summary>
        /// Applies the specified PCC specification to this instance.
        /// </summary>
        /// <param name="specification">The specification.</param>
        public void ApplySpecification([CanBeNull] IPCCSpecificationData specification) { }
    }
}

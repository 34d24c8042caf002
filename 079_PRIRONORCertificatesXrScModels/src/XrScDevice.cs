namespace PRIRONOR.Certificates.XrSc.Models
{
    using System;
    using System.Linq;

    using PRIRONOR.Certificates.Common.ArmService;
    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.XrSc.Models.Contracts;
    using PRIRONOR.Certificates.XrSc.Models.Specification;

    /// <summary>
    ///     The X-ray certificate device.
    /// </summary>
    [Serializable]
    public class XrScDevice : CertificateDevice, IXrScDevice
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="XrScDevice" /> class.
        /// </summary>
        public XrScDevice()
            : base()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="XrScDevice" /> class.
        /// </summary>
        /// <param name="device">The device.</param>
        public XrScDevice(Device device)
            : base(device)
        {
            // Today has no time part. DateTime is non-nullable, so a date is always present even
            // before a real one is known.
            this.DateOfManufacture = DateTime.Today;
        }

        /// <summary>
        ///     Gets or sets the date of manufacture.
        /// </summary>
        /// <value>
        ///     The date of manufacture.
        /// </value>
        public DateTime DateOfManufacture { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether [manufacturer certification label attached].
        /// </summary>
        /// <value>
        ///     A value indicating whether [manufacturer certification label attached].
        /// </value>
        public bool? ManufacturerCertificationLabelAttached { get; set; }

        /// <summary>
        ///     Translates the device data.
        /// </summary>
        /// <param name="copyFrom">The copy from.</param>
        /// <param name="copyTo">The copy to.</param>
        public static void TranslateDeviceData(IXrScDevice copyFrom, IXrScDevice copyTo)
        {
            // Copies a null label flag as null rather than skipping it.
            copyTo.DateOfManufacture = copyFrom.DateOfManufacture;
            copyTo.ManufacturerCertificationLabelAttached = copyFrom.ManufacturerCertificationLabelAttached;
        }
    }
}

namespace PRIRONOR.Certificates.XrSc.Models.Contracts
{
    using System;

    /// <summary>
    /// The X-ray certificate device contract.
    /// </summary>
    public interface IXrScDevice
    {
        /// <summary>
        /// Gets or sets the date of manufacture.
        /// </summary>
        /// <value>
        /// The date of manufacture.
        /// </value>
        DateTime DateOfManufacture { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [manufacturer certification label attached].
        /// </summary>
        /// <value>
        /// A value indicating whether [manufacturer certification label attached].
        /// </value>
        bool? ManufacturerCertificationLabelAttached { get; set; }
    }
}

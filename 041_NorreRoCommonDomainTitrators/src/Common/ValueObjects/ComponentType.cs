using NorreRo.Common.Domain.Titrators.Attributes;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Common.Domain.Titrators.Common.ValueObjects {
    /// <summary>
    /// The text attribute gives each member its display label; the order on StringOrderValue
    /// entries ranks components that share a parent.
    /// </summary>
    public enum ComponentType {
        [StringValue("Titrator")]
        Titrator,
        /// <summary>
        /// Burette Drive and Sensor are ranked 1 and 2.
        /// </summary>
        [StringOrderValue("Burette Drive", 1)]
        BuretteDrive,
        [StringOrderValue("Sensor", 2)]
        DSens,

        [StringOrderValue("Burette", 1)]
        Burette,

        [StringValue("Reference Burette")]
        ReferenceBurette,

        [StringOrderValue("Coulometer Board", 1)]
        CoulometerBoard,

        /// <summary>
        /// The certified EVA titrator device.
        /// </summary>
        [StringValue("Eva")]
        Eva,

        /// <summary>
        /// A PC of the system (the TCC system data stores it).
        /// </summary>
        [StringValue("PC")]
        Pc,

        [StringValue("Unknown")]
        Unknown,

        // The component types the burette calibration certificate also names: the sample changer
        // (left out of the devices it updates) and the certificate's own parts.
        [StringValue("Manipulator")]
        Manipulator,

        [StringValue("Certificate")]
        Certificate,

        [StringValue("Product Information")]
        ProductInformation
    }
}

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Devices
{
    /// <summary>
    /// Represents the type of component
    /// </summary>
    public enum ComponentTypeDataModel
    {
        /// <summary>
        /// A burette drive
        /// </summary>
        BuretteDrive,

        /// <summary>
        /// A delta cell
        /// </summary>
        DSens,

        /// <summary>
        /// A coulometer board
        /// </summary>
        CoulometerBoard,

        /// <summary>
        /// A titrator
        /// </summary>
        Titrator,

        /// <summary>
        /// A PC
        /// </summary>
        Pc,

        /// <summary>
        /// A component of unknown type
        /// </summary>
        Unknown,

        /// <summary>
        /// The stored name the infrastructure uses for a burette drive (last, so that the members after it keep their own values)
        /// </summary>
        Buret = BuretteDrive
    }
}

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
        Titrator
    }
}

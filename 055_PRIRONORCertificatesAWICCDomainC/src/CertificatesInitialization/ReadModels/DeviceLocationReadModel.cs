namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels
{
    /// <summary>
    /// Device Location Read Model.
    /// </summary>
    public record DeviceLocationReadModel
    {
        /// <summary>
        /// Gets the building.
        /// </summary>
        /// <value>The building.</value>
        public string Building { get; set; }

        /// <summary>
        /// Gets the floor.
        /// </summary>
        /// <value>The floor.</value>
        public string Floor { get; set; }

        /// <summary>
        /// Gets the room.
        /// </summary>
        /// <value>The room.</value>
        public string Room { get; set; }

        /// <summary>
        /// Gets the location notes.
        /// </summary>
        /// <value>The location notes.</value>
        public string LocationNotes { get; set; }
    }
}

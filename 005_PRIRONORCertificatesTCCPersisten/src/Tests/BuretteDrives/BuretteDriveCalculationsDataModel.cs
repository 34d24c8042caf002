namespace PRIRONOR.Certificates.TCC.Persistence.Models.Tests.BuretteDrives
{
    /// <summary>
    /// The class represents the information associated with the calculations for a given stroke of a burette drive.
    /// </summary>
    public sealed class BuretteDriveCalculationsDataModel
    {
        /// <summary>
        /// One result per stroke; each is null until it has been calculated.
        /// </summary>
        public BuretteDriveTestResultDataModel Stroke10 { get; set; }
        public BuretteDriveTestResultDataModel Stroke50 { get; set; }
        public BuretteDriveTestResultDataModel Stroke100 { get; set; }
    }
}

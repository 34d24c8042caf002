namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Conditions
{
    /// <summary>
    /// The photo eyes of one lane.
    /// </summary>
    public sealed class PhotoEyeDataModel
    {
        public int LaneNumber { get; set; }

        public bool HasEntryPhotoEye { get; set; }

        public bool HasExitPhotoEye { get; set; }

        public decimal? EntryEyeMeasurement { get; set; }
    }
}

/*
 * Input shapes for one stage's photo eye data: the completion flag and unit of measure apply to
 * the whole list, while each PhotoEyeCandidate describes one lane, whose number becomes the
 * PhotoEye id.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Candidates
{

    public class PhotoEyesCandidate
    {
        public string Stage { get; set; }
        public bool IsCompleted { get; set; }
        public string DimensionUnitOfMeasure { get; set; }
        public IEnumerable<PhotoEyeCandidate> PhotoEyes { get; set; }
    }

    public class PhotoEyeCandidate
    {
        public int LaneNumber { get; set; }
        public bool HasEntryPhotoEye { get; set; }
        public bool HasExitPhotoEye { get; set; }
        public decimal? EntryEyeMeasurement { get; set; }
    }
}

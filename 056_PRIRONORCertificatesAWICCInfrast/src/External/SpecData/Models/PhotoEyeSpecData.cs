/*
 * Photo-eye fitting for one lane: entry and exit presence flags and an optional entry-eye
 * measurement.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

[Serializable]
public class PhotoEyeSpecData
{
    public int LaneNumber { get; set; }

    public bool HasEntryPhotoEye { get; set; }

    public bool HasExitPhotoEye { get; set; }

    public decimal? EntryEyeMeasurement { get; set; }
}

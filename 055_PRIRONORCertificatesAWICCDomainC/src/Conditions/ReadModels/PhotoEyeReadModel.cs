/*
 * Carries one lane's photo-eye setup: its lane number, whether entry and exit eyes exist, and an
 * optional entry-eye measurement.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ReadModels;

public class PhotoEyeReadModel
{
    public int LaneNumber { get; set; } 
    public bool HasEntryPhotoEye { get; set; }
    public bool HasExitPhotoEye { get; set; }
    public decimal? EntryEyeMeasurement { get; set; }
}

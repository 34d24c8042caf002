/*
 * Describes the photo eyes on one lane: whether entry and exit eyes exist, plus an optional
 * entry-eye measurement, with state tracking inherited from StatefulObject.
 */
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.State;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto
{
    public class PhotoEyeDto : StatefulObject<PhotoEyeState>
    {
        public int LaneNumber { get; set; }

        public bool HasEntryPhotoEye { get; set; }

        public bool HasExitPhotoEye { get; set; }
            
        public decimal? EntryEyeMeasurement { get; set; }
    }
}

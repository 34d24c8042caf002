/*
 * Groups the lane photo-eye DTOs for a stage with a shared dimension unit and a completion flag.
 * Unlike its items, it carries no state tracking.
 */
using System.Collections.Generic;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.State;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto
{
    public class PhotoEyesDto
    {
        public string Stage { get; set; }
       
        public string DimensionUnitOfMeasure { get; set; }

        public IEnumerable<PhotoEyeDto> PhotoEyes { get; set; }

        public bool IsCompleted { get; set; }
    }
}

/*
 * Holds one repetition's reading, whose Value may be null, with its creation timestamp.
 */
using System;

namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos
{
    public record DSensLarsMeasurementDto(long RepetitionIndex, 
        decimal? Value, 
        DateTimeOffset Created);

}

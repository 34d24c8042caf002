/*
 * Holds a read-only collection of polarization entries alongside the grouped gain and offset test
 * results.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos
{
    public record DSensPolarizationsDto(IReadOnlyCollection<DSensPolarizationDto> Polarizations, DSensTestResultsDto TestResults);

}

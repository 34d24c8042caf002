/*
 * Holds a static eccentricity outcome: maximum deviation, error range from load, range and overall
 * results, and an optional MpeMaintenance.
 */
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;

public class StaticEccentricityTestResultsDto
{
    public decimal MaximumDeviation { get; set; }
    public decimal RangeOfErrorFromLoad { get; set; }
    public TestResult RangeResult { get; set; }
    public TestResult Result { get; set; }
    public decimal? MpeMaintenance { get; set; }
}

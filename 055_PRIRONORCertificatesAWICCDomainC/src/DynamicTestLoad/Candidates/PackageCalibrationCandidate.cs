using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates
{
    /// <summary>
    /// The test load set on a package's calibration (TestLoad, with the weights used), the package it
    /// calibrates and the reference weights test load the calibration suggested.
    /// </summary>
    public record PackageCalibrationCandidate : LoadCandidate
    {
        public string TestLoadId { get; set; }

        public RangedNumeric ReferenceWeightsTestLoad { get; set; }
    }
}

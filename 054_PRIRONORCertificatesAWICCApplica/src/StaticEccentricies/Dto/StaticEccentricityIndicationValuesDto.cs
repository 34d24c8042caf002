/*
 * Holds the outputs computed for one indication: the deviation from center, the error from load,
 * and its TestResult.
 */
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto
{
    public sealed class StaticEccentricityIndicationValuesDto
    {
        public decimal DeviationFromCenter { get; set; }

        public decimal ErrorFromLoad { get; set; }

        public TestResult Result { get; set; }
    }
}

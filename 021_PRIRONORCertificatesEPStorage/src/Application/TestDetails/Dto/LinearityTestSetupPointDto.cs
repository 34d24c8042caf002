/*
 * One linearity point: the test load, an optional tare that may be null, and one reading. The
 * sensitivity setup reuses this shape for its point.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto
{
    public class LinearityTestSetupPointDto
    {
        public TestLoadDto TestLoad { get; init; }
        public RangedNumeric? Tare { get; init; }
        public TestSetupReadingDto Reading { get; init; }
    }
}

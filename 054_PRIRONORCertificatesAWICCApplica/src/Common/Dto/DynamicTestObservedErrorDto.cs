/*
 * Holds a dynamic test's observed error bounds, Min and Max, together with the TestResult given
 * for them.
 */
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto
{
    public class DynamicTestObservedErrorDto
    {
        public decimal Min { get; set; }
        public decimal Max { get; set; }
        public TestResult Result { get; set; }
    }
}

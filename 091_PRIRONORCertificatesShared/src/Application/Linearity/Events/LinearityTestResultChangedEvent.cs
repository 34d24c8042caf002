/*
 * Event reporting a new overall result for a whole linearity test, keyed by test identifier rather
 * than by point.
 */
namespace PRIRONOR.Certificates.Shared.Application.Linearity.Events
{
    using PRIRONOR.Certificates.DDD.Core.Application.Base;
    using PRIRONOR.Certificates.Shared.Enums;
    using PRIRONOR.Certificates.Shared.Types;

    public record LinearityTestResultChangedEvent :
        IApplicationEvent
    {
        public TestId TestId { get; init; }

        public TestResult Result { get; init; }
    }
}

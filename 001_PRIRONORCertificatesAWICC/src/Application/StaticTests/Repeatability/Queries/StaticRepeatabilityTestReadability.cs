/*
 * Carries the readability collection returned by the readability query handler.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.StaticTests.Repeatability.Queries
    {
    public class
        StaticRepeatabilityTestReadability
        {
        public IReadabilityCollection Readability { get; set; }
        }
    }

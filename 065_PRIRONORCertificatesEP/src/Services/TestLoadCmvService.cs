/*
 * Builds a rounded CMV value for test loads by passing the CMV and the tare to the rounding
 * service under the "GENERAL-CMV" rule.
 */
using JetBrains.Annotations;
using System;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Services
{
    public class TestLoadCmvService : ITestLoadCmvService
    {
        private readonly IRoundingService _roundingService;

        public TestLoadCmvService([NotNull] IRoundingService roundingService)
        {
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
        }

        public Numeric? CreateCmv(decimal cmv, Numeric? tare)
        {
            // A null tare is replaced by the default Numeric before it is converted to decimal?;
            // the rounded result is cast back to Numeric?.
            return (Numeric?)_roundingService.RoundValue<decimal?>(cmv, (decimal?)tare.GetValueOrDefault(), "GENERAL-CMV");
        }
    }
}

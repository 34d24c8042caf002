/*
 * Declares three resolution lookups: one from a value, conveyor number and test type, which may
 * yield null, and two from a range, with or without a test type.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Services.Devices
{
    public interface IAwiccHighResolutionService
    {
        decimal? GetResolution(decimal value, int conveyorNumber, AwiccTestType awiccTestType);

        decimal GetResolution(Range range,
                              AwiccTestType awiccTestType);

        decimal GetResolution(Range range);
    }
}

/*
 * Immutable query result pairing an optional coefficient with a RangedNumeric temperature range.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetTemperatureRange
{
    public sealed record TemperatureRangeQueryResult(decimal? Coefficient, RangedNumeric Range);
}

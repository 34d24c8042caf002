/*
 * Immutable high-resolution rounding parameter pairing a RangeList with an AwiccTestType.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Rounding.Parameters;

public record HighResolutionRoundingRangeListParameter(RangeList Ranges, AwiccTestType TestType);

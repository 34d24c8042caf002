/*
 * Extension methods that wrap a decimal in an MPE candidate that is always marked custom and not
 * default, even when the value is null.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Candidates;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Extensions;

public static class CandidatesExtensions
{
    public static StaticEccentricityMpeCandidate ToMpeCandidate(this decimal? value) =>
        new StaticEccentricityMpeCandidate()
        {
            Value = value,
            IsCustom = true,
            IsDefault = false
        };

    /// <summary>
    /// Widens to decimal? so both overloads share one builder.
    /// </summary>
    public static StaticEccentricityMpeCandidate ToMpeCandidate(this decimal value) =>
        ToMpeCandidate((decimal?)value);
}

/*
 * Declares static tolerance lookups from a weighing class, a tolerance name, a nominal weight and
 * an optional e-value, gated by two legal flags. It also converts a nullable value into a rounded
 * MPE or a ranged numeric.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Services
{
    public interface IAwiccStaticToleranceService
    {
        decimal? GetTolerance(
            string automaticWeighingClass,
            string awiccStandardTolerance,
            decimal nominalWeight,
            decimal? eValue,
            bool legalCertification,
            bool legalVerification);

        bool ShouldCheckConfiguration(
            string awiccStandardTolerance,
            bool legalCertification,
            bool legalVerification);

        decimal? RoundedMpeFromValue(decimal? value);

        RangedNumeric NumericMpeFromValue(decimal? value);
    }
}

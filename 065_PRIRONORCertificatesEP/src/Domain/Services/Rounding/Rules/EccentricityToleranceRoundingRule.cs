namespace PRIRONOR.Certificates.EP.Domain.Services.Rounding.Rules
{
    using PRIRONOR.Certificates.Shared;
    using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
    using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
    using PRIRONOR.Certificates.Shared.Types;

    /// <summary>
    /// Provides rule for rounding the eccentricity tolerance rule
    /// </summary>
    public class EccentricityToleranceRoundingRule : IRoundingRule<Numeric?>
    {
        /// <summary>
        /// Round the value "value"
        /// </summary>
        /// <param name="value">Value to round</param>
        /// <param name="ctxParam">Optional test load to be processed together with the value</param>
        /// <returns>Rounded value</returns>
        public RangedNumeric RoundValue(decimal value, Numeric? ctxParam)
        {
            // A null context gives the default precision, so the value is then rounded with that
            // default.
            var result = value.RoundToPrecision(ctxParam.GetValueOrDefault().Precision);
            return new RangedNumeric(value, result, ctxParam.GetValueOrDefault().Precision, false, null);
        }
    }
}

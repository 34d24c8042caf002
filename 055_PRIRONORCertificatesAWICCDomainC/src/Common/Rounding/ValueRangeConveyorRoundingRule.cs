/*
 * Rounds a value with the step D of the range it falls in, taken from the conveyor's range list in
 * the certificate repository; if the lookup fails, the value is returned unrounded with no range
 * data.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Rounding
{
    using System;
    using CSharpFunctionalExtensions;
    using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
    using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
    using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
    using PRIRONOR.Certificates.Shared.Types;

    /// <summary>Defines the <see cref="ValueRangeConveyorRoundingRule" />.</summary>
    internal sealed class ValueRangeConveyorRoundingRule : IRoundingRule<int>
    {
        private readonly ICertificateRepository _certRepository;

        public ValueRangeConveyorRoundingRule(ICertificateRepository certRepository)
        {
            this._certRepository = certRepository ?? throw new ArgumentNullException(nameof(certRepository));
        }

        public RangedNumeric RoundValue(decimal value, int conveyorNumber)
        {
            // Blocks on the async repository lookup; a success builds the ranged result, a failure
            // takes the fallback branch.
            return this._certRepository.GetRangeListForConveyor(conveyorNumber)
                .Match(ranges =>
                    {
                        var valueRange = ranges.GetValueRange(value);
                        // Rounding is done by RoundIncludeLastRepeatabilityDigit against D; the
                        // same D is then passed in both trailing step arguments beside the
                        // original and rounded values.
                        decimal roundedValue = value.RoundIncludeLastRepeatabilityDigit(valueRange.D);
                        return RangedNumeric.Create(value, roundedValue,
                            null, null, valueRange.D, valueRange.D);
                    },
                    err => RangedNumeric.Create(Numeric.Create(value)))
                .GetAwaiter().GetResult();
        }
    }
}

/*
 * Wraps a value, unrounded, in a RangedNumeric carrying the step D of the range that contains it,
 * reading that conveyor's range list from the certificate repository. If the lookup fails, the
 * value is wrapped with no range data.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Rounding
{
    using System;
    using CSharpFunctionalExtensions;
    using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
    using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.Shared;
    using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
    using PRIRONOR.Certificates.Shared.Types;

    /// <summary>Defines the <see cref="KeepReadabilityWithValueRangeRoundingRule" />.</summary>
    internal sealed class KeepReadabilityWithValueRangeRoundingRule : IRoundingRule<int>
    {
        private readonly ICertificateRepository _certRepository;

        public KeepReadabilityWithValueRangeRoundingRule(ICertificateRepository certRepository)
        {
            // A null repository is rejected here so RoundValue can use it without checks.
            this._certRepository = certRepository ?? throw new ArgumentNullException(nameof(certRepository));
        }

        public RangedNumeric RoundValue(decimal value, int conveyorNumber)
        {
            // The async repository result is matched and then waited on synchronously, so this
            // call blocks its caller until the lookup completes.
            return this._certRepository.GetRangeListForConveyor(conveyorNumber)
               .Match(ranges =>
               {
                   var valueRange = ranges.GetValueRange(value);
                   // The input fills both value slots, so nothing is rounded; only the matched
                   // range's D is added, in both trailing step arguments.
                   return RangedNumeric.Create(value,
                       value,
                       null, null, valueRange.D, valueRange.D);
               },
               err => RangedNumeric.Create(Numeric.Create(value)))
               .GetAwaiter().GetResult();
        }
    }

}

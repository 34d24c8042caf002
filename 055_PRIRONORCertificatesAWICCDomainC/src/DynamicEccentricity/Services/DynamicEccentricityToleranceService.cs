/*
 * Makes the dynamic eccentricity tolerance lookups depend on the closest-3 flag. When the flag is
 * false, both methods give null without calling the AWICC tolerance service; GetTolerance wraps
 * that null in a successful validation result. When the flag is true, they pass every argument
 * through unchanged.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services
{
    public class DynamicEccentricityToleranceService : IDynamicEccentricityToleranceService
    {
        private IAwiccToleranceService _awiccToleranceService;

        public DynamicEccentricityToleranceService(IAwiccToleranceService awiccToleranceService)
        {
            _awiccToleranceService = awiccToleranceService ?? throw new ArgumentNullException(nameof(awiccToleranceService));
        }

        public Result<decimal?, IValidationState> GetTolerance(string automaticWeighingClass, string awiccStandardTolerance, string automaticWeighingType, decimal nominalNetWeight, decimal nominalGrossWeight, bool isOimlClosest3Test, decimal? eValue)
        {
            // A null tolerance makes the results service report NA for the eccentricity verdict,
            // instead of a failure.
            if (!isOimlClosest3Test)
                return ValidationStateBuilder.Pure<decimal?>(null);

            return _awiccToleranceService.GetTolerance(automaticWeighingClass, awiccStandardTolerance, automaticWeighingType, nominalNetWeight, nominalGrossWeight, eValue);
        }

        public async Task<decimal?> GetStandardDeviationTolerance(decimal nominalNetWeight, string awiccstandardTolerance, bool isOimlClosest3Test, CancellationToken cancellationToken)
        {
            if (!isOimlClosest3Test)
                return null;

            // ConfigureAwait(false) lets the continuation run without returning to the caller's
            // synchronization context.
            return await _awiccToleranceService
                .GetStandardDeviationTolerance(nominalNetWeight, awiccstandardTolerance, cancellationToken)
                .ConfigureAwait(false);
        }
    }
}

/*
 * Resolves dynamic eccentricity tolerances. A synchronous tolerance is computed from class,
 * standard tolerance, weighing type, nominal net and gross weights, the OIML flag and an optional
 * e value, and is returned inside a Result. A separate asynchronous call gives the standard
 * deviation tolerance.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services
{
    public interface IDynamicEccentricityToleranceService
    {
        Result<decimal?, IValidationState> GetTolerance(
            string automaticWeighingClass,
            string awiccStandardTolerance,
            string automaticWeighingType,
            decimal nominalNetWeight,
            decimal nominalGrossWeight,
            bool isOimlClosest3Test,
            decimal? eValue);

        Task<decimal?> GetStandardDeviationTolerance(decimal nominalNetWeight, string awiccstandardTolerance, bool isOimlClosest3Test, CancellationToken cancellationToken);
    }
}

/*
 * Declares tolerance calculations that report failures as validation states through Result types
 * rather than as bare values. They cover the tolerance for net and gross nominal weights, a check
 * that a tolerance fits on the device, a standard-deviation tolerance, and the conversion of
 * tolerances to apply into per-range tolerance read models.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Domain.Services
{
    public interface IAwiccToleranceService
    {
        Result<decimal?, IValidationState> GetTolerance(
            string automaticWeighingClass,
            string awiccStandardTolerance,
            string automaticWeighingType,
            decimal nominalNetWeight,
            decimal nominalGrossWeight,
            decimal? eValue);

        RangedNumeric NumericMpeFromValue(decimal? value);

        /// <summary>
        /// Success carries Unit, so the outcome is either a pass or a validation state.
        /// </summary>
        Result<Unit, IValidationState> CheckIfToleranceFitsOnDevice(string awiccstandardTolerance);

        Task<decimal?> GetStandardDeviationTolerance(decimal nominalNetWeight, string awiccstandardTolerance, CancellationToken cancellationToken);

        Task<Result<IEnumerable<RangeToleranceReadModel>, IValidationState>> GetConvertedConfigurationList(TolerancesToApplyReadModel tolerancesToApply, CancellationToken cancellationToken);
    }
}

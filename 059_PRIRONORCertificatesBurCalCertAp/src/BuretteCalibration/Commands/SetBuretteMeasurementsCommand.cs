/*
 * Class form of the same measurements request, which guards its measurements group at
 * construction.
 */
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;

namespace PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Commands
{
    /// <summary>
    /// Result and IValidationState are written fully qualified because only the MediatR, extension
    /// and DTO namespaces are imported here.
    /// </summary>
    public sealed class SetBuretteMeasurementsCommand : IRequest<CSharpFunctionalExtensions.Result<Unit, PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState>>
    {
        public SetBuretteMeasurementsCommand(BuretteCalibrationMeasurementsGroupDto larsDto)
        {
            // The ThrowIfNull result is assigned before the constructor returns.
            LarsDto = larsDto.ThrowIfNull(nameof(larsDto));
        }

        /// <summary>
        /// Get-only, so the group cannot be replaced after construction.
        /// </summary>
        public BuretteCalibrationMeasurementsGroupDto LarsDto { get; }
    }
}

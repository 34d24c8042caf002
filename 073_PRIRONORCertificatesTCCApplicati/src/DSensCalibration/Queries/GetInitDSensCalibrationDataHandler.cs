/*
 * Answers the init query by loading a DSens calibration by the request's Id and wrapping it in a
 * DSensCalibrationDataDto. A failed repository Result skips the mapping and is returned with its
 * IValidationState.
 */
namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Queries
{
    using CSharpFunctionalExtensions;
    using global::PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using global::PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos;
    using global::PRIRONOR.Certificates.TCC.Application.DSensCalibration.Extensions;
    using global::PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Repositories;
    using MediatR;
    using NorreRo.Common.Domain.Titrators.Extensions;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public class GetInitDSensCalibrationDataHandler : IRequestHandler<GetInitDSensCalibrationDataQuery, 
        Result<DSensCalibrationDataDto, IValidationState>>
    {
        private readonly IDSensCalibrationRepository _dSensRepository;

        public GetInitDSensCalibrationDataHandler(IDSensCalibrationRepository dSensRepository)
        {
            _dSensRepository = dSensRepository.ThrowIfNull(nameof(dSensRepository));
        }

        public async Task<Result<DSensCalibrationDataDto, IValidationState>> Handle(GetInitDSensCalibrationDataQuery request, 
            CancellationToken cancellationToken)
        {
            // A null request throws ArgumentNullException before the repository is called.
            if(request==null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // This handler keys the lookup on request.Id, whereas the other calibration handler
            // uses TestId.
            return await _dSensRepository.GetAsync(request.Id, cancellationToken)
                .Map(dSensCalibration => new DSensCalibrationDataDto(dSensCalibration.ToDTO(), 
                dSensCalibration.IsCalibrationCompleted, 
                dSensCalibration.IsCalibrationCompleted))
                .ConfigureAwait(false);
        }
    }
}

/*
 * Answers a query for burette drive measurements by loading the calibration aggregate for the
 * requested test and turning it into a response. The repository result flows through Map, so a
 * failed lookup returns its validation state unchanged and nothing is mapped.
 */
#region

using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Repositories;
using PRIRONOR.TypeMapping;

#endregion

namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Queries
{
    public sealed class GetBuretteDriveCalibrationDataHandler : IRequestHandler<GetBuretteDriveCalibrationDataQuery, Result<BuretteDriveMeasurementsResponse, IValidationState>>
    {
        private readonly IBuretteDriveCalibrationRepository _buretteDriveCalibrationRepository;
        private readonly ITypeMapper _mapper;

        public GetBuretteDriveCalibrationDataHandler(IBuretteDriveCalibrationRepository buretteDriveCalibrationRepository, ITypeMapper mapper)
        {
            _buretteDriveCalibrationRepository = buretteDriveCalibrationRepository.ThrowIfNull(nameof(buretteDriveCalibrationRepository));
            _mapper = mapper.ThrowIfNull(nameof(mapper));
        }

        public async Task<Result<BuretteDriveMeasurementsResponse, IValidationState>> Handle(GetBuretteDriveCalibrationDataQuery request, CancellationToken cancellationToken)
        {
            // On success the aggregate is mapped to a measurements DTO and wrapped in a response
            // whose second argument is always false here and whose third is the aggregate's own
            // calibration-completed flag.
            return await _buretteDriveCalibrationRepository
                .GetAsync(request.TestId, cancellationToken)
                .Map(calibration => new BuretteDriveMeasurementsResponse(_mapper.Map<TCC.Domain.BuretteDriveCalibration.Aggregates.BuretteDriveCalibrationAggregate, BuretteDriveMeasurementsDto>(calibration), false, calibration.IsCalibrationCompleted))
                .ConfigureAwait(false);
        }

    }
}

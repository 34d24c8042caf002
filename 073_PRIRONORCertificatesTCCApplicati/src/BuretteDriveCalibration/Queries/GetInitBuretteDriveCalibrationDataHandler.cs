/*
 * Handles the query for a burette drive calibration's initial data. It loads the aggregate by the
 * request's id, maps it to a measurements DTO through the generic type mapper, and wraps that DTO
 * in a response with the aggregate's completion flag. A failed load passes through as the result
 * without any mapping.
 */
using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Domain.Titrators.Extensions;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Repositories;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Queries
{
    public sealed class GetInitBuretteDriveCalibrationDataHandler
        : IRequestHandler<GetInitBuretteDriveCalibrationDataQuery, Result<BuretteDriveMeasurementsResponse, IValidationState>>
    {
        private readonly IBuretteDriveCalibrationRepository
            _buretteDriveCalibrationRepository;

        private readonly ITypeMapper
            _mapper;

        public GetInitBuretteDriveCalibrationDataHandler(
            IBuretteDriveCalibrationRepository buretteDriveCalibrationRepository,
            ITypeMapper mapper)
        {
            _buretteDriveCalibrationRepository = buretteDriveCalibrationRepository.ThrowIfNull(nameof(buretteDriveCalibrationRepository));
            _mapper = mapper.ThrowIfNull(nameof(mapper));
        }

        public async Task<Result<BuretteDriveMeasurementsResponse, IValidationState>> Handle(
            GetInitBuretteDriveCalibrationDataQuery request,
            CancellationToken cancellationToken)
        {
            // A null request throws instead of becoming a failed result.
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // ConfigureAwait(false) at the end of the chain lets the awaited chain resume without
            // the captured synchronization context.
            return await _buretteDriveCalibrationRepository
                .GetAsync(request.Id, cancellationToken)
                .Bind(buretteDriveCalibration =>
                {
                    // The generic mapper is asked for the aggregate-to-BuretteDriveMeasurementsDto
                    // mapping, the pair of types that BuretteDriveCalibrationToDtoMapper
                    // implements.
                    return _mapper
                        .Map<Domain.BuretteDriveCalibration.Aggregates.BuretteDriveCalibrationAggregate, BuretteDriveMeasurementsDto>(
                            buretteDriveCalibration)
                        .ToResult()
                        .Map(dto =>
                        {
                            // Both flag arguments of the response are taken from
                            // IsCalibrationCompleted.
                            return new BuretteDriveMeasurementsResponse(
                                dto,
                                buretteDriveCalibration.IsCalibrationCompleted,
                                buretteDriveCalibration.IsCalibrationCompleted);
                        });
                })
                .ConfigureAwait(false);
        }
    }
}

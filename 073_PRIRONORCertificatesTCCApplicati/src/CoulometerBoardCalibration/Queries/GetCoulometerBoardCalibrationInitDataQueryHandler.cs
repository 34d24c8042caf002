/*
 * Supplies the starting data for a test's coulometer board calibration. It looks up a calibration
 * by test identifier, and because that lookup can succeed without finding one, Handle picks
 * between two response builders. A found calibration is mapped into the response, while no
 * calibration yields an empty response that is editable and not completed. A repository failure
 * passes through without calling either builder.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;
using PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Mappings;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Repositories;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Queries
{
    public sealed class GetCoulometerBoardCalibrationInitDataQueryHandler
        : IRequestHandler<GetCoulometerBoardCalibrationInitDataQuery, Result<CoulometerBoardCalibrationDto, IValidationState>>
    {
        private readonly ICoulometerBoardCalibrationRepository _repository;

        public GetCoulometerBoardCalibrationInitDataQueryHandler(ICoulometerBoardCalibrationRepository repository)
        {
            _repository = repository.ThrowIfNull(nameof(repository));
        }

        public async Task<Result<CoulometerBoardCalibrationDto, IValidationState>> Handle(GetCoulometerBoardCalibrationInitDataQuery request, CancellationToken cancellationToken)
        {
            request.ThrowIfNull(nameof(request));

            // The success value of TryGetAsync is nullable, so a missing calibration is a normal
            // outcome here rather than a failure. Only a failed result skips the Map.
            return await _repository.TryGetAsync(request.TestId, cancellationToken)
                .Map((CoulometerBoardCalibrationAggregate? calibration) => calibration is null
                    ? BuildEmptyResponse()
                    : BuildResponse(calibration)
                ).ConfigureAwait(false);
        }

        /// <summary>
        /// A calibration found for the test is shown read-only, with its own completion state.
        /// </summary>
        private static CoulometerBoardCalibrationDto BuildResponse(CoulometerBoardCalibrationAggregate calibration)
            => new CoulometerBoardCalibrationDto(
                    calibration.ToDto(),
                    IsReadOnly: true,
                    IsCalibrationCompleted: calibration.IsCalibrationCompleted
                );

        /// <summary>
        /// Data is null because there is nothing to map. IsReadOnly is false, and
        /// IsCalibrationCompleted is false because no calibration exists for the test.
        /// </summary>
        private static CoulometerBoardCalibrationDto BuildEmptyResponse()
            => new CoulometerBoardCalibrationDto(
                    Data: null,
                    IsReadOnly: false,
                    IsCalibrationCompleted: false
                );
    }
}

/*
 * Answers a MediatR query by loading the DSens calibration for the request's test id and turning
 * it into a DSensCalibrationDataDto. The repository returns a Result, so a failed lookup passes
 * through Map unchanged with its IValidationState, and only a loaded calibration is converted.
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
    using System.Threading;
    using System.Threading.Tasks;

    public class GetDSensCalibrationDataHandler : IRequestHandler<GetDSensCalibrationDataQuery, Result<DSensCalibrationDataDto, IValidationState>>
    {
        private readonly IDSensCalibrationRepository _dSensRepository;

        public GetDSensCalibrationDataHandler(IDSensCalibrationRepository dSensRepository)
        {
            _dSensRepository = dSensRepository.ThrowIfNull(nameof(dSensRepository));
        }

        public async Task<Result<DSensCalibrationDataDto, IValidationState>> Handle(GetDSensCalibrationDataQuery request, CancellationToken cancellationToken)
        {
            request.ThrowIfNull(nameof(request));

            // Map runs only on success. ConfigureAwait(false) lets the continuation run without
            // returning to the caller's synchronization context.
            return await _dSensRepository.GetAsync(request.TestId, cancellationToken)
                .Map(dSensCalibration =>
                {
                    var data = dSensCalibration.ToDTO();
                    // The second flag is always false here. The third reports whether the loaded
                    // calibration is already completed.
                    return new DSensCalibrationDataDto(data, false, dSensCalibration.IsCalibrationCompleted);
                })
                .ConfigureAwait(false);

        }

    }
}

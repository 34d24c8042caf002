/*
 * Loads a saved coulometer board calibration by its identifier and returns it as an editable DTO
 * together with its completion flag. A failed repository lookup is returned as is, and the mapping
 * runs only when the lookup succeeds.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;
using PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Mappings;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Repositories;
using System.Threading;
using System.Threading.Tasks;


namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Queries
{
    public class GetCoulometerBoardCalibrationDataQueryHandler
		: IRequestHandler<GetCoulometerBoardCalibrationDataQuery, Result<CoulometerBoardCalibrationDto, IValidationState>>
    {
        private readonly ICoulometerBoardCalibrationRepository _repository;

        public GetCoulometerBoardCalibrationDataQueryHandler(ICoulometerBoardCalibrationRepository repository)
        {
            _repository = repository.ThrowIfNull(nameof(repository));
        }

        public async Task<Result<CoulometerBoardCalibrationDto, IValidationState>> Handle(GetCoulometerBoardCalibrationDataQuery request, CancellationToken cancellationToken)
        {
            request.ThrowIfNull(nameof(request));

            // IsReadOnly is fixed to false here, while the init-data query marks a found
            // calibration read-only. A calibration fetched by Id through this handler is therefore
            // always returned as editable.
            return await _repository.GetAsync(request.Id, cancellationToken)
                .Map((CoulometerBoardCalibrationAggregate calibration) => new CoulometerBoardCalibrationDto(
                    calibration.ToDto(),
                    IsReadOnly: false,
                    IsCalibrationCompleted: calibration.IsCalibrationCompleted
                )).ConfigureAwait(false);
        }
	}
}

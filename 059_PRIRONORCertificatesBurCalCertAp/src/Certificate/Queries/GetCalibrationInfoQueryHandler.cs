using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BurCalCert.Application.Certificate.Queries
{
    public class GetCalibrationInfoQueryHandler
        : IRequestHandler<GetCalibrationInfoQuery, Result<GetCalibrationInfoResponse, IValidationState>>
    {
        private readonly ICertificateQueryRepository _certificateQueryRepository;

        public GetCalibrationInfoQueryHandler(ICertificateQueryRepository certificateQueryRepository)
        {
            _certificateQueryRepository = certificateQueryRepository.ThrowIfNull(nameof(certificateQueryRepository));
        }

        public async Task<Result<GetCalibrationInfoResponse, IValidationState>> Handle(
            GetCalibrationInfoQuery request,
            CancellationToken cancellationToken)
        {
            request.ThrowIfNull(nameof(request));

            return (await _certificateQueryRepository.GetSummariesAsync(cancellationToken).ConfigureAwait(false))
                .Map((summaries) =>
                {
                    // A successful result holding null summaries is treated as a programming error
                    // and throws.
                    summaries.ThrowIfNull(nameof(summaries));

                    // Remarks start empty with a limit of 500, as passed to RemarksDto.
                    return new GetCalibrationInfoResponse(new NorreRo.Common.Application.Titrators.Certificate.Dtos.RemarksDto(new Lockable<string>(null, false), 500),
                        summaries.CalibrationDate.Value.ToLockable(),
                        summaries.NextCertificationDate.Value.ToLockable());
                });
        }
    }
}

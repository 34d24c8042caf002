/*
 * Answers a calibration-info query by reading two stores in turn: it loads the certificate and
 * reduces it to its remarks text, then loads the summaries. It joins both results so that a
 * failure in either yields a validation state and no response. On success it builds a response
 * from the remarks, capped at 500 characters and unlocked, plus the calibration and
 * next-certification dates as lockable values.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BurCalCert.Application.Certificate.Queries
{
    public class GetCalibrationInfoQueryHandler
        : IRequestHandler<GetCalibrationInfoQuery, Result<GetCalibrationInfoResponse, IValidationState>>
    {
        /// <summary>
        /// Supplies the summaries that hold the two dates.
        /// </summary>
        private readonly ICertificateQueryRepository _certificateQueryRepository;
        /// <summary>
        /// Supplies the certificate aggregate, which is read only for its remarks.
        /// </summary>
        private readonly ICertificateRepository _certificateRepository;

        public GetCalibrationInfoQueryHandler(ICertificateQueryRepository certificateQueryRepository, ICertificateRepository certificateRepository)
        {
            _certificateQueryRepository = certificateQueryRepository.ThrowIfNull(nameof(certificateQueryRepository));
            _certificateRepository = certificateRepository.ThrowIfNull(nameof(certificateRepository));
        }

        public async Task<Result<GetCalibrationInfoResponse, IValidationState>> Handle(
            GetCalibrationInfoQuery request,
            CancellationToken cancellationToken)
        {
            // A null request throws instead of returning a failed result, although the request's
            // contents are never read.
            request.ThrowIfNull(nameof(request));

            // Map runs only on success, so a failed load carries its validation state on
            // unchanged; remarks that are absent become a null string.
            var remarks = (await _certificateRepository.GetAsync(cancellationToken).ConfigureAwait(false)).Map(cert => cert.Remarks?.Value);
            // Combine pairs the summaries with the remarks text, and when both fail,
            // ValidationStateBuilder.Flatten merges the two states into one.
            return (await _certificateQueryRepository.GetSummariesAsync(cancellationToken).ConfigureAwait(false))
                .Combine(remarks, ValidationStateBuilder.Flatten)
                .Map((summaries, text) =>
                {
                    // A successful summaries result that holds null throws here instead of
                    // producing a failure.
                    summaries.ThrowIfNull(nameof(summaries));

                    // The certificate's remarks (none until the final screen stores them), with a
                    // limit of 500, as passed to RemarksDto.
                    return new GetCalibrationInfoResponse(new NorreRo.Common.Application.Titrators.Certificate.Dtos.RemarksDto(new Lockable<string>(text, false), 500),
                        summaries.CalibrationDate.Value.ToLockable(),
                        summaries.NextCertificationDate.Value.ToLockable());
                });
        }
    }
}

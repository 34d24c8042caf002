/*
 * Answers the calibration query from the current certificate. Each field comes from the
 * certificate's stored calibration data, and a computed default is used where that data or a field
 * is missing. The repository load decides success: a failed load is returned unchanged, and Map
 * builds the response only for a loaded certificate. The current test date is resolved first,
 * because both the default next test date and the earliest selectable next test date are derived
 * from it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.BTR.Domain.Specification.Certificate;
using PRIRONOR.Certificates.BTR.Domain.Context.Certificate;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.Certificate.Queries.Handlers
{
    public class GetCalibrationInfoQueryHandler : IRequestHandler<GetCalibrationInfoQuery, Result<GetCalibrationInfoResponse, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;
        private readonly IMachineTimeProvider _timeProvider;

        public GetCalibrationInfoQueryHandler(ICertificateRepository certificateRepository,
                                              IMachineTimeProvider timeProvider)
        {
            _certificateRepository = certificateRepository ??
                                     throw new ArgumentNullException(nameof(certificateRepository));
            _timeProvider = timeProvider ??
                            throw new ArgumentNullException(nameof(timeProvider));
        }

        public async Task<Result<GetCalibrationInfoResponse, IValidationState>> Handle(GetCalibrationInfoQuery request, CancellationToken cancellationToken)
        {
            // A null request is treated as a programming error, so it throws instead of becoming a
            // validation failure.
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }


            return (await _certificateRepository.GetCertificate(cancellationToken)
                                                .ConfigureAwait(false))
                        .Map(cert => {
                            // When there is no stored calibration info or no current test date,
                            // the machine clock supplies the current time, so a certificate
                            // without calibration data starts from now.
                            var currentTime = cert.CalibrationInfo?.CurrentTestDate ?? 
                                              _timeProvider.GetCurrentDateTime();
                            // NextTestDate keeps the stored value if there is one; otherwise it
                            // uses the specification's default computed from the resolved current
                            // date. Remarks wraps null when no calibration info exists.
                            return new GetCalibrationInfoResponse
                            {
                                CurrentTestDate = currentTime.AsLockable(),
                                NextTestDate = new Lockable<DateTime?>(cert.CalibrationInfo?.NextTestDate ??
                                               CalibrationInfoCandidateSpecification.GetDefaultNextTestDateFrom(currentTime)),
                                Remarks = new Lockable<string>(cert.CalibrationInfo?.Remarks),
                                Options = new CalibrationInfoOptions
                                {
                                    DisplayNextTestDateStart = CalibrationInfoCandidateSpecification.GetFirstAvailableNextTestDateFrom(currentTime)
                                }
                            };
                        });
        }
    }
}

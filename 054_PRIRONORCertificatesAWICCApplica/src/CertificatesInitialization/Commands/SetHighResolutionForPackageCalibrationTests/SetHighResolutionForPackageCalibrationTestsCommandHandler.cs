/*
 * Sets the high resolution for package calibration tests on the certificate. It loads the
 * certificate, lets the aggregate validate and apply the request's value, and then persists it.
 * Callers get Unit on success or the validation state explaining the rejection.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetHighResolutionForPackageCalibrationTests
{
    public class SetHighResolutionForPackageCalibrationTestsCommandHandler :
        IRequestHandler<SetHighResolutionForPackageCalibrationTestsCommand, Result<Unit, IValidationState>>
    {
        private ICertificateRepository _certificateRepository;

        public SetHighResolutionForPackageCalibrationTestsCommandHandler(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository ??
                                     throw new ArgumentNullException(nameof(certificateRepository));
        }

        public Task<Result<Unit, IValidationState>> Handle(SetHighResolutionForPackageCalibrationTestsCommand request, 
            CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // If GetAsync fails, neither Check runs, and that failure is what the caller receives.
            // If the setter fails, AddOrUpdateAsync is never called, so stored data changes only
            // after the aggregate has accepted the new value.
            return _certificateRepository.GetAsync(cancellationToken)
                .Check(cert => cert.SetHighResolutionForPackageCalibrationTests(request.HighResolutionForPackageCalibrationTests))
                .Check(cert => _certificateRepository.AddOrUpdateAsync(cert, cancellationToken))
                .AsUnit<InitialCertificate>();
        }
    }
}

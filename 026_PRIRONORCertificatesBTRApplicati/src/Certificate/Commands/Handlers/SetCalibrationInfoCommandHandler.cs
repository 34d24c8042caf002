/*
 * Sets the calibration info from the command on the certificate loaded by the repository. A failed
 * load is returned as it stands, and otherwise the result of SetCalibrationInfo is the handler's
 * result.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Application.Certificate.Commands;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BTR.Application.Certificate.Commands.Handlers
{
    public class SetCalibrationInfoCommandHandler : IRequestHandler<SetCalibrationInfoCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;

        public SetCalibrationInfoCommandHandler(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        /// <summary>
        /// A null request throws instead of producing a failed Result.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(SetCalibrationInfoCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // GetCertificate takes no id. If it fails, Bind skips SetCalibrationInfo and passes
            // the failure on.
            return await _certificateRepository.GetCertificate(cancellationToken)
                .Bind(certificate => certificate.SetCalibrationInfo(request.CalibrationInfo)).ConfigureAwait(false);
        }
    }
}

/*
 * Handles a request carrying a certificate's id, path and code by registering that certificate
 * first with the audit storage service and then with the temporary storage service. The handler
 * wraps the request in a validation result, runs the two registrations in that order, and drops
 * the value, so the caller only learns success or failure.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.ResumeCertificate
{
    /// <summary>
    /// The explicit init properties take the positional parameters' values and replace the
    /// generated ones.
    /// </summary>
    public record ResumeCertificateCommand(string CertificateId, string CertificatePath, string CertificateCode) : IRequest<Result<Unit, IValidationState>>
    {
        public string CertificateId { get; init; } = CertificateId;
        public string CertificatePath { get; init; } = CertificatePath;
        public string CertificateCode { get; init; } = CertificateCode;
    }

    public record ResumeCertificateCommandHandler : IRequestHandler<ResumeCertificateCommand, Result<Unit, IValidationState>>
    {
        private readonly IAwiccTemporaryStorageService _temporaryStorageService;
        private readonly ICertificateAuditStorageService _certificateAuditStorageService;

        public ResumeCertificateCommandHandler(IAwiccTemporaryStorageService temporaryStorageService, ICertificateAuditStorageService certificateAuditStorageService)
        {
            // Null services are rejected here at construction, so Handle never checks them again.
            _temporaryStorageService = temporaryStorageService ?? throw new ArgumentNullException(nameof(temporaryStorageService));
            _certificateAuditStorageService = certificateAuditStorageService ?? throw new ArgumentNullException(nameof(certificateAuditStorageService));
        }

        public Task<Result<Unit, IValidationState>> Handle(ResumeCertificateCommand request, CancellationToken cancellationToken)
        {
            // A null request throws before either registration. Both calls receive id, code, path
            // in that order, which differs from the record's id, path, code order.
            return ValidationStateBuilder
                .Pure(request ?? throw new ArgumentNullException(nameof(request)))
                .Tap(certificate => _certificateAuditStorageService.RegisterExistingAudit(request.CertificateId, request.CertificateCode, request.CertificatePath, cancellationToken))
                .Tap(req => _temporaryStorageService.RegisterExistingStorage(request.CertificateId, request.CertificateCode, request.CertificatePath, cancellationToken))
                .AsUnit();
        }
    }
}

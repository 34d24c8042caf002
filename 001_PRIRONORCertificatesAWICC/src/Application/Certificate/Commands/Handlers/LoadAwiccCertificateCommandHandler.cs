/*
 * Reopens an existing AWICC certificate by pointing the certificate context at the id, code and
 * path in the resume data, with Overwrite as the file behavior. No unit of work is opened and
 * nothing is published. Loading here means only setting the context, and success is returned once
 * that completes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Engine.Application.Commands;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.AWICC.Application.Certificate.Commands.Handlers
{
    public class LoadAwiccCertificateCommandHandler : IRequestHandler<LoadCertificateCommand,
        Result<Unit, IValidationState>>
    {
        private readonly ICertificateContext _certificateContext;

        public LoadAwiccCertificateCommandHandler(
            ICertificateContext certificateContext)
        {
            _certificateContext = certificateContext;
        }

        public async Task<Result<Unit, IValidationState>> Handle(LoadCertificateCommand request,
            CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Unlike creation, this overload also takes the stored certificate path.
            await _certificateContext.SetContext(request.ResumeCertificateData.CertificateId,
                request.ResumeCertificateData.CertificateCode, request.ResumeCertificateData.CertificatePath, cancellationToken,
                OnFileExistsBehavior.Overwrite).ConfigureAwait(true);

            return ValidationStateBuilder.Pure();
        }
    }
}

/*
 * Sets the internal memo from the command on the certificate loaded by the repository, and returns
 * only success or the first failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Customer.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BTR.Application.Certificate.Commands.Handlers
{
    /// <summary>
    /// Обработчик комманды установки внутреннего комментария
    /// </summary>
    public class SetInternalMemoCommandHandler : IRequestHandler<SetInternalMemoCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;

        public SetInternalMemoCommandHandler(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository;
        }
        public async Task<Result<Unit, IValidationState>> Handle(SetInternalMemoCommand request, CancellationToken cancellationToken)
        {
            // A null request throws instead of producing a failed Result.
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // Check calls SetMemo only when the load succeeded and turns a failed SetMemo into the
            // handler's failure. AsUnit then drops the certificate from the result.
            return (await _certificateRepository.GetCertificate(cancellationToken).ConfigureAwait(false))
                .Check(cert => cert.SetMemo(request.Memo)).AsUnit();
        }
    }
}

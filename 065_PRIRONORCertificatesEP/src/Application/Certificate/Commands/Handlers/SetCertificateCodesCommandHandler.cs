/*
 * Handles SetCertificateCodesCommand by turning the command's five booleans into one
 * CertificateCodes flag value and setting it on the current certificate.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Repositories;

namespace PRIRONOR.Certificates.EP.Application.Certificate.Commands.Handlers
{
    public class SetCertificateCodesCommandHandler : AsyncRequestHandler<SetCertificateCodesCommand>
    {
        private readonly ICertificateRepository _certificateRepository;
        public SetCertificateCodesCommandHandler(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }
        
        protected override async Task Handle(SetCertificateCodesCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));
            
            var certificate = await _certificateRepository.GetCertificateModel(cancellationToken).ConfigureAwait(false);
            certificate.SetCertificateCode(GetCodes(request.SetEp, request.SetUsp, request.SetJP, request.SetIP, request.SetCP));
        }
        
        /// <summary>
        /// Starts from None and ORs in one flag for each true argument. For example, ep and jp true
        /// with the rest false gives EP | JP, and all false gives None. The result always reflects
        /// exactly the flags requested, not the flags the certificate had before.
        /// </summary>
        private static CertificateCodes GetCodes(bool ep, bool usp, bool jp, bool ip, bool cp)
        {
            var codes = CertificateCodes.None;
            if (ep) codes |= CertificateCodes.EP;
            if (usp) codes |= CertificateCodes.USP;
            if (jp) codes |= CertificateCodes.JP;
            if (ip) codes |= CertificateCodes.IP;
            if (cp) codes |= CertificateCodes.CP;
            return codes;
        }
    }
}

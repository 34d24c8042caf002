/*
 * Carries one boolean per certificate code; SetCertificateCodesCommandHandler combines the true
 * ones into CertificateCodes flags.
 */
using MediatR;

namespace PRIRONOR.Certificates.EP.Application.Certificate.Commands
{
    public class SetCertificateCodesCommand : IRequest
    {
        public bool SetEp { get; init; }
        public bool SetUsp { get; init; }
        public bool SetJP { get; init; }
        public bool SetIP { get; init; }
        public bool SetCP { get; init; }
    }
}

/*
 * Declares a MediatR query with no parameters. It is answered with a base certificate id and five
 * Lockable<bool> flags, one for each code kind named by the properties, so every flag carries its
 * value together with the wrapper's own extra state.
 */
using MediatR;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Certificate.Queries
{
    public class GetCertificateCodesQuery: IRequest<CertificateCodesResponse>
    { }

    public class CertificateCodesResponse {
        public string BaseCertificateId { get; init; }

        public Lockable<bool> HasEpCode { get; init; }

        public Lockable<bool> HasUspCode { get; init; }

        public Lockable<bool> HasJPCode { get; init; }

        public Lockable<bool> HasIPCode { get; init; }

        public Lockable<bool> HasCPCode { get; init; }
    }
}

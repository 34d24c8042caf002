/*
 * Contract for converting a domain Opinion about a certificate into an OpinionMessage.
 */
using NorreRo.CommonUi.Services;
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace NorreRo.EP.Screens.ImportAcc
{
    public interface ICertificateOpinionMapper
    {
        OpinionMessage MapOpinionAboutCertificate(Opinion opinion);
    }
}

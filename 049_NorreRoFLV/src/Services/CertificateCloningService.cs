/*
 * Declares a service that clones one IFLVCertificate into another, plus a string constant naming
 * one such service.
 */
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.Services
{
    internal static class CertificateCloningServiceNames
    {
        public const string ImportedCertificateCloning = "FLV-ImportedCertificateCloning";
    }

    internal interface ICertificateCloningService
    {
        void CloneCertificate(IFLVCertificate inputCertificate, IFLVCertificate outputCertificate);
    }
}

/*
 * Builds the import screen's CertificateImportModel by wrapping the given CertificateImportSummary
 * directly, with no mapping or checks.
 */
using PRIRONOR.Certificates.Shared.Services.CertificateImport;
using NorreRo.CommonUi.ScreenElements.ImportCertificate.Factories;
using NorreRo.CommonUi.ScreenElements.ImportCertificate.ViewModels;

namespace NorreRo.BurCalCert.Screens.Import
{
    public class BurCalCertCertificateImportModelFactory : ICertificateImportViewModelFactory
    {
        public CertificateImportModel Create(CertificateImportSummary model)
        {
            return new CertificateImportModel(model);
        }
    }
}

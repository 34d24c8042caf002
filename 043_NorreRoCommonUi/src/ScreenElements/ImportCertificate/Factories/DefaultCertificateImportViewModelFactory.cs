/*
 * Builds CertificateImportModel instances from import summaries, passing each the one opinion
 * mapper injected at construction, so all models from one factory share it.
 */
using System;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;
using NorreRo.CommonUi.ScreenElements.ImportCertificate.Mappers;
using NorreRo.CommonUi.ScreenElements.ImportCertificate.ViewModels;

namespace NorreRo.CommonUi.ScreenElements.ImportCertificate.Factories
{
    public class DefaultCertificateImportViewModelFactory : ICertificateImportViewModelFactory
    {
        private ICertificateOpinionMapper _opinionMapper;

        public DefaultCertificateImportViewModelFactory(ICertificateOpinionMapper mapper)
        {
            // Rejecting a null mapper here means Create never builds a model without one.
            _opinionMapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        /// <summary>
        /// The summary is handed on unchecked.
        /// </summary>
        public CertificateImportModel Create(CertificateImportSummary model)
        {
            return new CertificateImportModel(model, _opinionMapper);
        }
    }
}
